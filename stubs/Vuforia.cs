// Stand-in for Vuforia, the AR camera and tracker SDK: image targets, the camera device and its settings.
// The start reports what the camera sees through TrackableBehaviour.SetStatus.
using System.Collections.Generic;
using UnityEngine;

namespace Vuforia;

public interface ITrackableEventHandler
{
    void OnTrackableStateChanged(TrackableBehaviour.Status previousStatus, TrackableBehaviour.Status newStatus);
}

public class TrackableBehaviour : MonoBehaviour
{
    public enum Status { NOT_FOUND, DETECTED, TRACKED, EXTENDED_TRACKED }

    public string TrackableName;
    Status status;
    readonly List<ITrackableEventHandler> handlers = new();

    // A new handler is told the current status at once.
    public void RegisterTrackableEventHandler(ITrackableEventHandler handler)
    {
        handlers.Add(handler);
        handler.OnTrackableStateChanged(status, status);
    }

    // The camera's report of a new status, told to every registered handler.
    public void SetStatus(Status newStatus)
    {
        var previous = status;
        status = newStatus;
        handlers.ForEach(h => h.OnTrackableStateChanged(previous, newStatus));
    }
}

public class CameraDevice
{
    public enum FocusMode { FOCUS_MODE_NORMAL, FOCUS_MODE_CONTINUOUSAUTO }
    public enum CameraDeviceMode { MODE_DEFAULT, MODE_OPTIMIZE_QUALITY }

    public static CameraDevice Instance { get; } = new CameraDevice();

    public void SetFocusMode(FocusMode mode) => Debug.Log("Camera focus mode " + mode);
}

public class VuforiaConfiguration
{
    public static VuforiaConfiguration Instance { get; } = new VuforiaConfiguration();
    public GenericConfiguration Vuforia { get; } = new GenericConfiguration();

    public class GenericConfiguration
    {
        public CameraDevice.CameraDeviceMode CameraDeviceMode { set => Debug.Log("Camera device mode " + value); }
    }
}
