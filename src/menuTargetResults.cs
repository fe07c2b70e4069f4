/*
 * Makes this object a menu target. When it is clicked, it plays a pickup sound once, starts item's
 * "pysty" animation and then loads the "UserResults" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuTargetResults : MonoBehaviour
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
        // Play switches the state at once. The one-second wait lets the animation be seen before
        // the scene is replaced.
        anim.Play("pysty");
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("UserResults");
    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            if (GetComponent<Collider>().Raycast(ray, out hit, 100000000.0f)
                && !Physics.Raycast(ray, hit.distance - 0.01f))
            {
                SoundEffect();
                // The coroutine is looked up by its name string, so renaming Animation requires
                // changing this call too.
                StartCoroutine("Animation");
            }
        }
    }
}
