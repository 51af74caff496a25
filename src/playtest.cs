using UnityEngine;

public class playtest : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // The first run logs "null". Later runs log the value stored by the run before.
        Debug.Log(PlayerPrefs.GetString("123", "null"));
        PlayerPrefs.SetString("123", "hello world");
    }
}
