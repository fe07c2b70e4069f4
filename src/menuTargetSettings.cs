/*
 * Makes this object a menu target. A left click that reaches its collider first plays a sound
 * once, runs item's "pysty" animation and loads the "shop2" scene one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuTargetSettings : MonoBehaviour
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
        SceneManager.LoadScene("shop2");
    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            // Camera.main must find a camera tagged MainCamera, or this line fails.
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // Collider.Raycast tests only this object's collider, and the large limit lets it
            // reach any distance a mouse ray needs.
            if (GetComponent<Collider>().Raycast(ray, out hit, 100000000.0f)
                && !Physics.Raycast(ray, hit.distance - 0.01f))
            {
                SoundEffect();
                StartCoroutine("Animation");
            }
        }
    }
}
