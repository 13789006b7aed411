/*
 * Reacts to left clicks in the AR scene by casting a ray from the main camera through the cursor,
 * with the first collider's tag choosing the response. Five tags each start a coroutine that holds
 * one Animator's Condition parameter at 1 for five seconds. A BlueEyes hit stores that object's
 * tracker handler and shows the button group, and the public button methods act only on that
 * stored handler. A hit on any other tag clears the handler and hides the buttons.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimationDragon : MonoBehaviour
{
    /// <summary>
    /// Indexed by tag: 0 ClickACube, 1 Magican, 2 MagicianGirl, 3 Obelisk, 4 Silfer, so it needs at
    /// least five entries.
    /// </summary>
    public Animator[] anim;
    public AudioClip[] SoundAttack;
    public AudioClip shootSound;
    private AudioSource source; //reference to the AudioSource.
    /// <summary>
    /// Set only by a click on a BlueEyes object; it is null until then and after a click on an
    /// unmatched tag.
    /// </summary>
    private Vuforia.DefaultTrackableEventHandler defaultTrackableEventHandler;
    private Rigidbody rb;

    private float throwSpeed = 2000.0f;


    private float volLowRange = .5f; //Used to set the lower limit for the Random.Range function
    private float volHighRange = 1.0f;

    private void Start()
    {
    }


    private void Awake()
    {
        //Reference the AudioSource component
        source = GetComponent<AudioSource>();
    }
    private void Update()
    {

        

        if (Input.GetMouseButtonDown(0))
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            RaycastHit hit;
            // A click that hits no collider changes nothing, so the current selection and buttons
            // stay as they were.
            if (Physics.Raycast(ray, out hit))
            {

                if (hit.collider.tag == "ClickACube")
                {
                    Debug.Log("Attack");
                    // This random value becomes the playback volume, between 0.5 and 1.0 from the
                    // two range fields.
                    float vol = Random.Range(volLowRange, volHighRange);
                    StartCoroutine(Attack());
                    // The sound waits 5.5 seconds, half a second after Attack has reset Condition
                    // to 0.
                    StartCoroutine(ExecuteAfterTime(vol, 0));
                    
                }
                else if (hit.collider.tag == "Magican")
                {
                    StartCoroutine(AttackMagician());
                   

                }
                else if (hit.collider.tag == "MagicianGirl")
                {
                    StartCoroutine(AttackMagicianGirl());

                }
                else if (hit.collider.tag == "Obelisk")
                {
                    StartCoroutine(AttackObelisk());

                }
                else if (hit.collider.tag == "Silfer")
                {
                    StartCoroutine(AttackSilfer());
                }
                else if (hit.collider.CompareTag("BlueEyes"))
                {
                    Debug.Log("Finded BlueEye");
                    defaultTrackableEventHandler = hit.collider.gameObject.GetComponent<Vuforia.DefaultTrackableEventHandler>();
                    ARSceen.instance.groupButton.SetActive(true);
                    
                }
                else
                {
                    Debug.Log("Null");
                    defaultTrackableEventHandler = null;
                    ARSceen.instance.groupButton.SetActive(false);
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Escape returns to the scene at build index 0.
            Application.LoadLevel(0);
        }
    }

    IEnumerator ExecuteAfterTime(float vol, int clip)
    {
        yield return new WaitForSeconds(5.5f);

        source.PlayOneShot(SoundAttack[clip], vol);

    }


    IEnumerator Attack()
    {
        // Each click starts a new coroutine, so after a second click within five seconds, the
        // first click's timer resets Condition to 0 early.
        anim[0].SetInteger("Condition", 1);


        yield return new WaitForSeconds(5f);
        anim[0].SetInteger("Condition", 0);

        yield return new WaitForSeconds(.3f);
      
    }

    IEnumerator AttackMagician()
    {
       
        anim[1].SetInteger("Condition", 1);

        yield return new WaitForSeconds(5f);
        anim[1].SetInteger("Condition", 0);

        yield return new WaitForSeconds(.3f);
    }

    IEnumerator AttackMagicianGirl()
    {

        anim[2].SetInteger("Condition", 1);

        yield return new WaitForSeconds(5f);
        anim[2].SetInteger("Condition", 0);

        yield return new WaitForSeconds(.3f);
    }
    IEnumerator AttackObelisk()
    {

        anim[3].SetInteger("Condition", 1);

        yield return new WaitForSeconds(5f);
        anim[3].SetInteger("Condition", 0);

        yield return new WaitForSeconds(.3f);
    }
    IEnumerator AttackSilfer()
    {

        anim[4].SetInteger("Condition", 1);

        yield return new WaitForSeconds(5f);
        anim[4].SetInteger("Condition", 0);

        yield return new WaitForSeconds(.3f);
    }

    public void PressAttackButton()
    {
        if(defaultTrackableEventHandler != null)
        {
            defaultTrackableEventHandler.anim.SetTrigger("IsHit");
            // The IsHit trigger fires for any selected handler, but only a BlueEyes tag also fires
            // a shot.
            switch (defaultTrackableEventHandler.tag)
            {
                case "BlueEyes":
                    Debug.Log("Call Attack");
                    StartCoroutine(DelayAttackBlueEyes());

                    break;
                default:

                    break;
            }
        
        }
    }
    IEnumerator DelayAttackBlueEyes()
    {
       
        // The selection is read at the moment of the press, so a change during this delay does not stop the shot.
        Transform posAppear = defaultTrackableEventHandler.posAppear;
        yield return new WaitForSeconds(1f);

        // Factory entry 0 is spawned at the point saved before the delay.
        GameObject bullet = FactoryController.instance.skillFactory.SpawnEnemy(0, posAppear);
        // An impulse changes velocity by force over mass at once, so a 1 kg body leaves at 15
        // units per second along the point's forward axis.
        bullet.GetComponent<Rigidbody>().AddForce(posAppear.transform.forward.normalized * 15f, ForceMode.Impulse);
    }
    
    public void PressDefButton()
    {
        if (defaultTrackableEventHandler != null)
        {
            // Nothing here sets Condition back to 0 for this animator.
            defaultTrackableEventHandler.anim.SetInteger("Condition", 1);
        }
    
    }

}
