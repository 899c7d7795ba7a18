using UnityEngine;

/// <summary>
/// The battle scene's root: its music follows the music setting, and each battle counts itself in
/// Director.battleCount.
/// </summary>
public class Battle : Singleton<Battle>
{
    public AudioSource audioSource;
    public int levelId;

    protected override void Awake()
    {
        base.Awake();

        audioSource = GetComponent<AudioSource>();
        audioSource.ignoreListenerVolume = true;
        audioSource.volume = Settings.isMusicOn ? 1 : 0;
    }

    void Start()
    {
        Director.Instance.battleCount++;
    }
}
