/*
 * Plays background music from an Inspector-assigned clip list through one AudioSource and fades it
 * with DOTween. Play picks a clip by index. Only while SetOnOff last received true does Play start
 * the clip and fade the volume from 0 up to 0.8. Stop fades the volume to 0 and halts the source
 * when that fade completes. All volume fades share one global tween id and pitch fades use one id
 * per instance, so each new fade cancels the one still running.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// 게임 내 모든 BGM을 재생/제어합니다.
/// BGM을 차후에 재생할 일이 있을 경우, Inspector Panel 의 BGM List에만 등록하면 Index값에 따라 차례대로 재생이 가능합니다.
/// </summary>
public class BgmManager : MonoBehaviour
{
    [SerializeField]
    private List<AudioClip> _bgmList;

    [SerializeField]
    private AudioSource _audioSource;

    private bool _isOn;

    [SerializeField]
    private float _volumeChangeDuraction = 0.5f;

    private void Awake()
    {
    }

    void Update()
    {
    }

    void OnDestroy()
    {

    }

    public void SetOnOff(bool isOn)
    {
        _isOn = isOn;
    }

    /// <summary>
    /// BGM 리스트의 해당 Index BGM을 실행합니다.
    /// </summary>
    /// <param name="index"></param>
    public void Play(int index)
    {
        // Indexes past the end clamp to the last clip, e.g. index 7 with three clips plays clip 2.
        if (index > (this._bgmList.Count - 1))
            index = this._bgmList.Count - 1;

        _audioSource.clip = this._bgmList[index];
        if (_isOn)
        {
            _audioSource.Play();
            _audioSource.volume = 0;
            // Killing without completing leaves the volume where it was and drops a pending Stop
            // fade along with its OnComplete, so the source is not stopped afterwards.
            DOTween.Kill("BgmVolumeTween", false);
            DOTween.To(
                    () => _audioSource.volume,
                    x => _audioSource.volume = x,
                    0.8f, _volumeChangeDuraction)
                    .SetId("BgmVolumeTween").SetUpdate(true);
        }

    }

    public void Resume()
    {
        _audioSource.Play();
    }

    public void Pause()
    {
        _audioSource.Pause();
    }

    public void Stop()
    {
        DOTween.Kill("BgmVolumeTween", false);
        DOTween.To(
            () => _audioSource.volume,
            x => _audioSource.volume = x,
            0f, _volumeChangeDuraction)
            .SetId("BgmVolumeTween").SetUpdate(true).OnComplete(OnStoped);
    }

    public void SlowMode()
    {
        DOTween.Kill("BgmPitch." + GetInstanceID(), false);
        AudioSource bgmAudioSource = gameObject.GetComponent<AudioSource>();

        DOTween.To(
            () => bgmAudioSource.pitch,
            x => bgmAudioSource.pitch = x,
            0.3f, 1f)
            .SetId("BgmPitch." + GetInstanceID());
    }

    public void NormalMode()
    {
        DOTween.Kill("BgmPitch." + GetInstanceID(), false);
        AudioSource bgmAudioSource = gameObject.GetComponent<AudioSource>();

        DOTween.To(
            () => bgmAudioSource.pitch,
            x => bgmAudioSource.pitch = x,
            1f, 0.5f)
            .SetId("BgmPitch." + GetInstanceID());

    }

    void OnStoped()
    {
        _audioSource.Stop();
    }
}
