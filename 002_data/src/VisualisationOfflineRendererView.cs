/*
 * Writes a renderer status and its message into a text label and logs the same string.
 */
using UnityEngine;
using UnityEngine.UI;

public class VisualisationOfflineRendererView : MonoBehaviour
{
    public Text statusText;

    public void SetStatus(VisualisationsOfflineRenderer.Status status, string msg)
    {
        string obs = string.Format("Status:{0}\n{1}", status, msg);

        this.statusText.text = obs;

        Debug.Log(obs);
    }
}
