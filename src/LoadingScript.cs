using UnityEngine;
using UnityEngine.UI;
using Assets;
using Assets.Scripts.Utils;

public class LoadingScript : MonoBehaviour
{
    private bool isInit;

    // Use this for initialization
    private void Start()
    {
    }

    // Update is called once per frame
    private void Update()
    {
        // Deferred to the first Update so that LocalizationManager.Start has already loaded the
        // text.
        if (!isInit)
        {
            var value = LocalizationManager.Instance.GetLocalizedValue("loading");
            GetComponent<Text>().text = value;
            isInit = true;
        }
    }
}
