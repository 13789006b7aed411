// Stand-in for SgLib's SoundManager (outside code, replaced): one instance lives on across scene loads,
// plays its music from the start, and a click clip on demand on the same source.
using UnityEngine;

namespace SgLib;

public class SoundManager : MonoBehaviour
{
    public static SoundManager Instance;
    public AudioSource bgmSource;
    public AudioClip button;

    void Awake()
    {
        if (Instance) DestroyImmediate(gameObject);
        else DontDestroyOnLoad(Instance = this);
    }

    void Start() => bgmSource.Play();

    public void SoundClickButton() => bgmSource.PlayOneShot(button);

    public void StopMusic() => bgmSource.Stop();
}
