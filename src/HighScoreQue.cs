using System;
using System.Collections.Generic;
using System.Net.Http;
using UnityEngine;

/// <summary>
/// Sends new highest levels to the high-score server at url. A score stays queued until the
/// server accepts it; failed sends are retried every few seconds.
/// </summary>
public class HighScoreQue : MonoBehaviour
{
    public string url;

    private const float RETRY_SECONDS = 5f;

    // Short timeout: sending runs on the main thread and must not stall the game for long.
    private static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };

    private readonly Queue<KeyValuePair<string, int>> queue = new Queue<KeyValuePair<string, int>>();

    void Start()
    {
        InvokeRepeating("SendQueued", RETRY_SECONDS, RETRY_SECONDS);
    }

    /// <summary>
    /// Queues the level with the name saved by Game.SavePlayerName and tries to send at once.
    /// </summary>
    public void UploadScore(int level)
    {
        string playerName = PlayerPrefs.GetString(Game.PLAYER_NAME);
        if (string.IsNullOrEmpty(playerName))
        {
            playerName = "Anonymous";
        }

        queue.Enqueue(new KeyValuePair<string, int>(playerName, level));
        SendQueued();
    }

    /// <summary>
    /// Sends in order and stops at the first failure, so scores keep their order.
    /// </summary>
    private void SendQueued()
    {
        while (queue.Count > 0)
        {
            if (!Send(queue.Peek()))
            {
                return;
            }
            queue.Dequeue();
        }
    }

    private bool Send(KeyValuePair<string, int> score)
    {
        if (string.IsNullOrEmpty(url))
        {
            return false;
        }

        FormUrlEncodedContent body = new FormUrlEncodedContent(new Dictionary<string, string>
        {
            { "name", score.Key },
            { "score", score.Value.ToString() }
        });

        try
        {
            using (HttpResponseMessage response = client.PostAsync(url, body).GetAwaiter().GetResult())
            {
                return response.IsSuccessStatusCode;
            }
        }
        catch (Exception e)
        {
            // No connection or timed out: keep it for the next try.
            Debug.Log("Could not send highscore, will retry: " + e.Message);
            return false;
        }
    }
}
