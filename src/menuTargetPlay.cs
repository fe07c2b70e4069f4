/*
 * Makes this object a menu target. When it is clicked, it plays a sound once, runs item's "pysty"
 * animation and loads the "Difficulty" scene one second later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class menuTargetPlay : MonoBehaviour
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
            // GameObject.Find returns null when no active object has this name, so the scene needs
            // "pronePoseTargetPad" for the sound to play.
            GameObject target = GameObject.Find("pronePoseTargetPad");
            AudioSource.PlayClipAtPoint(tauluNosto, target.transform.position);
        }
    }

    IEnumerator Animation()
    {
        Animator anim = (Animator)item.GetComponent(typeof(Animator));
        anim.Play("pysty");
        yield return new WaitForSeconds(1);
        SceneManager.LoadScene("Difficulty");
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
                // soundPlayed guards only the sound, so each accepted click starts another
                // coroutine.
                StartCoroutine("Animation");
            }
        }
    }
}
