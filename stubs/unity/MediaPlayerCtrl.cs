/*
 * Stand-in for the MediaPlayerCtrl video-texture plug-in. It decodes and renders nothing: Load reads
 * the MP4 header of the file or URL (duration and picture size), and the player keeps the state the
 * scripts read, the position advancing with time while playing. A file that cannot be read, has no
 * MP4 header or is larger than the decoder takes fires OnVideoError.
 */
using System;
using System.IO;
using System.Net.Http;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_ERROR
    {
        MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK = 200,
        MEDIA_ERROR_IO = -1004,
        MEDIA_ERROR_MALFORMED = -1007,
    }

    public enum MEDIAPLAYER_STATE { NOT_READY, READY, PLAYING, PAUSED, STOPPED, END, ERROR }

    public delegate void VideoEnd();
    public delegate void VideoReady();
    public delegate void VideoFirstFrameReady();
    public delegate void VideoError(MEDIAPLAYER_ERROR errorCode, MEDIAPLAYER_ERROR errorCodeExtra);

    public VideoEnd OnEnd;
    public VideoEnd OnEnd2d;
    public VideoReady OnReady;
    public VideoFirstFrameReady OnVideoFirstFrameReady;
    public VideoError OnVideoError;

    public bool m_bLoop;
    public bool m_bFullScreen;
    public int m_drm;
    public string m_strFileName = "";

    const int MaxPixels = 3840 * 2160;
    static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };

    public MEDIAPLAYER_STATE State { get; private set; }
    public float Volume { get; private set; } = 1f;
    int duration, width, height;
    float position;
    bool readyPending, firstFramePending;
    MEDIAPLAYER_ERROR? errorPending;

    public void Load(string url)
    {
        UnLoad();
        m_strFileName = url;
        byte[] data;
        try
        {
            data = url.StartsWith("http") ? client.GetByteArrayAsync(url).GetAwaiter().GetResult()
                : File.ReadAllBytes(url.StartsWith("file://") ? new Uri(url).LocalPath : url);
        }
        catch (Exception) { Fail(MEDIAPLAYER_ERROR.MEDIA_ERROR_IO); return; }
        if (!ReadHeader(data, 0, data.Length)) { Fail(MEDIAPLAYER_ERROR.MEDIA_ERROR_MALFORMED); return; }
        if ((long)width * height > MaxPixels) { Fail(MEDIAPLAYER_ERROR.MEDIA_ERROR_NOT_VALID_FOR_PROGRESSIVE_PLAYBACK); return; }
        State = MEDIAPLAYER_STATE.READY;
        readyPending = true;
    }

    void Fail(MEDIAPLAYER_ERROR error)
    {
        State = MEDIAPLAYER_STATE.ERROR;
        errorPending = error;
    }

    // Walks the MP4 boxes into moov and trak for mvhd (duration) and tkhd (picture size).
    bool ReadHeader(byte[] d, int start, int end)
    {
        for (int at = start; at + 8 <= end;)
        {
            int size = (int)ReadUInt(d, at, 4);
            string type = System.Text.Encoding.ASCII.GetString(d, at + 4, 4);
            if (size < 8 || at + size > end) break;
            int body = at + 8;
            bool v1 = body < end && d[body] == 1;
            if (type == "moov" || type == "trak") ReadHeader(d, body, at + size);
            else if (type == "mvhd")
                duration = (int)(ReadUInt(d, body + (v1 ? 24 : 16), v1 ? 8 : 4) * 1000 / Math.Max(1, ReadUInt(d, body + (v1 ? 20 : 12), 4)));
            else if (type == "tkhd" && width == 0)
            {
                int w = body + (v1 ? 88 : 76);
                width = (int)(ReadUInt(d, w, 4) >> 16);
                height = (int)(ReadUInt(d, w + 4, 4) >> 16);
            }
            at += size;
        }
        return duration > 0;
    }

    static long ReadUInt(byte[] d, int at, int n)
    {
        long v = 0;
        for (int i = 0; i < n && at + i < d.Length; i++) v = v << 8 | d[at + i];
        return v;
    }

    public void UnLoad()
    {
        State = MEDIAPLAYER_STATE.NOT_READY;
        m_strFileName = "";
        duration = width = height = 0;
        position = 0;
        readyPending = firstFramePending = false;
        errorPending = null;
    }

    public void Play()
    {
        if (State == MEDIAPLAYER_STATE.NOT_READY || State == MEDIAPLAYER_STATE.ERROR) return;
        if (State == MEDIAPLAYER_STATE.END) position = 0;
        if (State != MEDIAPLAYER_STATE.PAUSED) firstFramePending = true;
        State = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause() { if (State == MEDIAPLAYER_STATE.PLAYING) State = MEDIAPLAYER_STATE.PAUSED; }

    public void Stop()
    {
        if (State == MEDIAPLAYER_STATE.NOT_READY || State == MEDIAPLAYER_STATE.ERROR) return;
        State = MEDIAPLAYER_STATE.STOPPED;
        position = 0;
    }

    public void SeekTo(int ms) { position = Math.Max(0, Math.Min(ms, duration)); }
    public int GetSeekPosition() { return (int)position; }
    public int GetDuration() { return duration; }
    public int Call_GetVideoWidth() { return width; }
    public int Call_GetVideoHeight() { return height; }
    public int GetCurrentSeekPercent() { return duration > 0 ? 100 : 0; }
    public void SetVolume(float volume) { Volume = volume; }

    // Fits the plane to the picture's aspect ratio at the height of the 2D view.
    public void ResizeFor2d(GameObject plane)
    {
        if (height > 0) plane.transform.localScale = new Vector3(2f * width / height, 2f, plane.transform.localScale.z);
    }

    void Update()
    {
        if (errorPending != null)
        {
            MEDIAPLAYER_ERROR error = errorPending.Value;
            errorPending = null;
            if (OnVideoError != null) OnVideoError(error, error);
        }
        if (readyPending)
        {
            readyPending = false;
            if (OnReady != null) OnReady();
        }
        if (State != MEDIAPLAYER_STATE.PLAYING) return;
        if (firstFramePending)
        {
            firstFramePending = false;
            if (OnVideoFirstFrameReady != null) OnVideoFirstFrameReady();
        }
        position += Time.deltaTime * 1000f;
        if (position < duration) return;
        if (m_bLoop) { position = 0; return; }
        position = duration;
        State = MEDIAPLAYER_STATE.END;
        if (OnEnd != null) OnEnd();
    }
}
