/*
 * A dismissible message panel. SetMessage writes into the child Text named DescriptionText, and
 * Close or an Escape press while the panel is active hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets;
using Assets.Scripts.Utils;

public class MessagePanelScript : MonoBehaviour
{
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Close();
        }
    }

    public void SetMessage(string text)
    {
        var messageText = transform.Find("DescriptionText").GetComponent<Text>();
        messageText.text = text;
    }    
    
    public void Close()
    {
        gameObject.SetActive(false);
    }
}
