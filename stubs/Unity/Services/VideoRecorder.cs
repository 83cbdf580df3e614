// Stand-in for the device's screen-video recorder (record, face cam, share): keeps the recording state; nothing is captured.
using System.Collections.Generic;
using UnityEngine;

namespace Services
{
    public static class VideoRecorder
    {
        public static bool isSupported = true;         // this device can record the screen
        public static bool faceCamSupported;           // it has no camera for a face cam
        public static bool isRecording, faceCam, audio, hasVideo;
        public static readonly Dictionary<string, object> metadata = new Dictionary<string, object>();

        static VideoRecorder() => Engine.Resetting += () =>
        {
            isSupported = true; faceCamSupported = isRecording = faceCam = audio = hasVideo = false;
            metadata.Clear();
        };

        public static void StartRecording() { isRecording = true; hasVideo = false; metadata.Clear(); }
        public static void StopRecording() { hasVideo |= isRecording; isRecording = false; }
        public static void Show() => Debug.Log("VideoRecorder: recorder screen");
        public static bool Share()
        {
            Debug.Log("VideoRecorder: " + (hasVideo ? "share video" : "no video to share"));
            return hasVideo;
        }
    }
}
