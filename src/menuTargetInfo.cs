/*
 * Makes this object a clickable menu target. A left click that reaches its collider first plays a
 * pickup sound once and plays the "pysty" state on item's Animator. One second later it destroys
 * the object tagged "tag" and loads "infoScene".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuTargetInfo : MonoBehaviour
{
    public GameObject item;
    public AudioClip tauluNosto;

    private bool soundPlayed;

    // Start is called before the first frame update
    void Start()
    {
        soundPlayed = false;
    }

    void SoundEffect()
    {
        if (!soundPlayed)
        {
            soundPlayed = true;
            GameObject target = GameObject.Find("pronePoseTargetPad");
            AudioSource.PlayClipAtPoint(tauluNosto, target.transform.position);
        }
    }

    IEnumerator Animation()
    {
        Animator anim = (Animator)item.GetComponent(typeof(Animator));
        anim.Play("pysty");
        yield return new WaitForSeconds(1);
        Destroy(GameObject.FindGameObjectWithTag("tag"));
        SceneManager.LoadScene("infoScene");
    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // The second cast stops 0.01 short of the hit so this collider itself is not counted,
            // and any other collider in front blocks the click.
            if (GetComponent<Collider>().Raycast(ray, out hit, 100000000.0f)
                && !Physics.Raycast(ray, hit.distance - 0.01f))
            {
                SoundEffect();
                StartCoroutine("Animation");
            }
        }
    }
}
