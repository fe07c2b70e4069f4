/*
 * Makes this object a menu target. A click that reaches its collider before any other plays a
 * sound once and runs item's "pysty" animation, and one second later the application quits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class menuTargetQuit : MonoBehaviour
{
    public GameObject item;
    public AudioClip tauluNosto;
    public Transform BannerAd;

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
        // Application.Quit has no effect when running in the Unity Editor.
        Application.Quit();
    }

    void Update()
    {

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;

            // The click counts only when nothing lies between the camera and this collider, since
            // the second cast stops just short of it.
            if (GetComponent<Collider>().Raycast(ray, out hit, 100000000.0f)
                && !Physics.Raycast(ray, hit.distance - 0.01f))
            {
                SoundEffect();
                StartCoroutine("Animation");
            }
        }
    }
}
