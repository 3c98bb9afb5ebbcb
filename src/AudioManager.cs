using UnityEngine;

/// <summary>
/// 音乐与音效
/// </summary>
public class AudioManager : SingletonMono<AudioManager>
{
    [SerializeField] AudioSource BGMSource;
    [SerializeField] AudioSource SoundSource;
    [SerializeField] AudioClip[] Musics;        //按 MusicType 排列
    [SerializeField] AudioClip[] Sounds;        //按 SoundType 排列
    [SerializeField] AudioClip[] BattleSounds;  //按 sAudioType 排列

    public void PlayerBGM(int index)
    {
        BGMSource.clip = Musics[index];
        BGMSource.Play();
    }

    public void StopPlayBGM()
    {
        BGMSource.Stop();
    }

    public void PlaySound(int index)
    {
        SoundSource.PlayOneShot(Sounds[index]);
    }

    public void PlaySoundAtPoint(int index, Vector3 pos)
    {
        Sounds[index].PlayAtPoint(pos);
    }

    public void PlaySoundAtPoint(sAudioType type, Vector3 pos)
    {
        BattleSounds[(int)type].PlayAtPoint(pos);
    }
}
