/*
 * Keeps one persistent audio player that owns an AudioSource per configured Sound and controls
 * them by name. Awake builds the sources and Start plays the menu music. The music toggles and the
 * scene-change coroutine look up the two music entries by their fixed names and adjust volume or
 * pitch. setAudio combines the music toggle with a mute call on CameraController, and the music
 * field records which track was last started.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Audio;
using System;

public class AudioManager : MonoBehaviour
{
    public Sound[] sounds;
    public static AudioManager instance;
    public string music;


    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(this.gameObject);
            return;
        }
        DontDestroyOnLoad(this.gameObject);
        // Runs only on the kept instance, after the duplicate check; every Sound gets its own
        // source on this object, copying its inspector values.
        foreach (Sound s in sounds)
        {
            s.source = gameObject.AddComponent<AudioSource>();
            s.source.clip = s.clip;
            s.source.volume = s.volume;
            s.source.pitch = s.pitch;
            s.source.loop = s.loopFlag;
        }
    }

    void Start()
    {
        music = "MainMenuMusic";
        Play("MainMenuMusic");
    }

    public void Play(string name)
    {
        // Array.Find returns the first entry with a matching name, so with duplicate names later
        // ones are never reached; a missing name only logs a warning.
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!");
            return;
        }
        s.source.Play();
    }

    public void changePitch(string name, float value)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!");
            return;
        }
        s.source.pitch = value;
    }

    public void Stop(string name)
    {
        Sound s = Array.Find(sounds, sound => sound.name == name);
        if (s == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!");
            return;
        }
        s.source.Stop();
    }

    public void musicVolumeToggle(bool muteFlag)
    {
        Sound menuMusic = Array.Find(sounds, sound => sound.name == "MainMenuMusic");
        Sound gameMusic = Array.Find(sounds, sound => sound.name == "MainGameMusic");
        if (menuMusic == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!");
            return;
        }
        if (gameMusic == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!");
            return;
        }
        // Mute sets both tracks to 0; unmute restores a fixed 0.5, not each Sound's configured
        // volume.
        if (muteFlag)
        {
            menuMusic.source.volume = 0;
            gameMusic.source.volume = 0;
        }
        else
        {
            menuMusic.source.volume = 0.5f;
            gameMusic.source.volume = 0.5f;
        }
    }

    public void changeMusic()
    {
        // Scene IDs 1 and 0 start the same coroutine, which picks its direction itself; any other
        // ID changes nothing.
        switch(GameMgr.instance.getCurrentSceneID())
        {
            case 1:
                StartCoroutine("changeMusicPitchAndStop");
                break;
            case 0:
                StartCoroutine("changeMusicPitchAndStop");
                break;
        }
    }

    IEnumerator changeMusicPitchAndStop()
    {
        Sound menuMusic = Array.Find(sounds, sound => sound.name == "MainMenuMusic");
        Sound gameMusic = Array.Find(sounds, sound => sound.name == "MainGameMusic");
        if (menuMusic == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!");
            yield break;
        }
        if (gameMusic == null)
        {
            Debug.LogWarning("Sound:" + name + " not found!");
            yield break;
        }
        float pitch = 1.0f;
        switch (GameMgr.instance.getCurrentSceneID())
        {
            case 1:
                // Lowers pitch by 0.03 each frame from 1.0, so the fade lasts about 30 frames
                // before the track stops.
                while (pitch > 0.1)
                {
                    pitch -= 0.03f;
                    menuMusic.source.pitch = pitch;
                    yield return null;
                }
                Stop("MainMenuMusic");
                // Restores normal pitch so the track sounds right the next time it plays.
                menuMusic.source.pitch = 1.0f;
                music = "MainGameMusic";
                Play(music);
                break;
            case 0:
                while (pitch > 0.1)
                {
                    pitch -= 0.03f;
                    gameMusic.source.pitch = pitch;
                    yield return null;
                }
                Stop("MainGameMusic");
                gameMusic.source.pitch = 1.0f;
                music = "MainMenuMusic";
                Play(music);
                break;
        }
    }

    public void setAudio(int audioSetting)
    {
        // 1 unmutes music and the camera, 2 mutes only music, 3 only calls the camera mute; other
        // values do nothing.
        switch (audioSetting)
        {
            case 1:
                musicVolumeToggle(false);
                CameraController.instance.toggleVolumeMute(false);
                break;
            case 2:
                musicVolumeToggle(true);
                break;
            case 3:
                CameraController.instance.toggleVolumeMute(true);
                break;
        }
    }
}
