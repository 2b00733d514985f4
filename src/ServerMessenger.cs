using System;
using System.Collections.Concurrent;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Asks the matching server for players. The answer is handed on from Update, on the main thread.
/// </summary>
public class ServerMessenger : MonoBehaviour
{
    public delegate void ServerMessengerEvent(string text);
    public event ServerMessengerEvent Found;

    /// <summary>
    /// The matching server's address, set by the scene.
    /// </summary>
    [SerializeField] private string _serverUrl;
    private static HttpClient _httpClient = new HttpClient();
    private ConcurrentQueue<string> _answerQueue = new ConcurrentQueue<string>();

    void Update()
    {
        string answer;
        while (_answerQueue.TryDequeue(out answer))
        {
            if (Found != null) { Found(answer); }
        }
    }

    public async void RequestMatchingData(string replayDataKey, int count)
    {
        string url = _serverUrl + "?replayDataKey=" + Uri.EscapeDataString(replayDataKey) + "&count=" + count;
        try
        {
            _answerQueue.Enqueue(await _httpClient.GetStringAsync(url));
        }
        catch (Exception e)
        {
            Debug.Log("ServerMessenger - Request failed: " + url + " / " + e.Message);
        }
    }
}
