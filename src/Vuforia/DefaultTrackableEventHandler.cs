/*
 * Shows and hides the content attached to a Vuforia trackable as its tracking status changes, and
 * plays an animation trigger and a short particle effect when the target is found. Start registers
 * this component with the TrackableBehaviour on the same GameObject. Vuforia then calls
 * OnTrackableStateChanged, which sends DETECTED, TRACKED and EXTENDED_TRACKED to OnTrackingFound
 * and every other status to OnTrackingLost. Both of those methods switch every child Renderer and
 * Collider, including those on inactive children, on or off.
 */
using UnityEngine;
using System.Collections;

namespace Vuforia
{
    /// <summary>
    /// A custom handler that implements the ITrackableEventHandler interface.
    /// </summary>
    public class DefaultTrackableEventHandler : MonoBehaviour,
                                                ITrackableEventHandler
    {

        /// <summary>
        /// Optional; when assigned, it receives the "IsStart" trigger each time the target is
        /// found.
        /// </summary>
        public Animator anim;
        /// <summary>
        /// Optional; it is played when the target is found, stopped two seconds later by
        /// DelayParticle, and stopped at once if tracking is lost.
        /// </summary>
        public ParticleSystem par;
        public Transform posAppear;


        #region PRIVATE_MEMBER_VARIABLES
     
        /// <summary>
        /// Stays null if the GameObject has no TrackableBehaviour; then no handler is registered
        /// and no tracking events arrive.
        /// </summary>
        private TrackableBehaviour mTrackableBehaviour;

        #endregion // PRIVATE_MEMBER_VARIABLES

        #region UNTIY_MONOBEHAVIOUR_METHODS

        void Start()
        {
            mTrackableBehaviour = GetComponent<TrackableBehaviour>();
            if (mTrackableBehaviour)
            {
                mTrackableBehaviour.RegisterTrackableEventHandler(this);
            }

        }

        #endregion // UNTIY_MONOBEHAVIOUR_METHODS



        #region PUBLIC_METHODS

        /// <summary>
        /// Implementation of the ITrackableEventHandler function called when the
        /// tracking state changes.
        /// </summary>
        public void OnTrackableStateChanged(
                                        TrackableBehaviour.Status previousStatus,
                                        TrackableBehaviour.Status newStatus)
        {
            if (newStatus == TrackableBehaviour.Status.DETECTED ||
                newStatus == TrackableBehaviour.Status.TRACKED ||
                newStatus == TrackableBehaviour.Status.EXTENDED_TRACKED)
            {
                OnTrackingFound();
            }
            else
            {
                OnTrackingLost();
            }
        }

        IEnumerator DelayParticle()
        {
            
            // Each found event starts its own coroutine, and none of them is cancelled, so an
            // earlier one still waiting will also stop particles started by a later detection.
            yield return new WaitForSeconds(2f);
            par.Stop();
        }
        #endregion // PUBLIC_METHODS



        #region PRIVATE_METHODS


        private void OnTrackingFound()
        {
            // Passing true also collects components on inactive children, so hidden parts are
            // enabled as well.
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            // Enable rendering:
            foreach (var component in rendererComponents)
                component.enabled = true;

            // Enable colliders:
            foreach (var component in colliderComponents)
                component.enabled = true;

        
            if(anim != null)
            {
                anim.SetTrigger("IsStart");
            }

            if(par != null)
            {
                par.Play();
                StartCoroutine(DelayParticle());
            }

            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " found");
        }


        private void OnTrackingLost()
        {
            Renderer[] rendererComponents = GetComponentsInChildren<Renderer>(true);
            Collider[] colliderComponents = GetComponentsInChildren<Collider>(true);

            if (par != null)
            {
                par.Stop();
            }

            // Disable rendering:
            foreach (var component in rendererComponents)
                component.enabled = false;

            // Disable colliders:
            foreach (var component in colliderComponents)
                component.enabled = false;
            Debug.Log("Trackable " + mTrackableBehaviour.TrackableName + " lost");
        }

        #endregion // PRIVATE_METHODS
    }
}
