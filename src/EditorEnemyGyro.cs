using UnityEngine;

public class EditorEnemyGyro : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // Enemy IDs run from 1 to 45. Each is placed one unit apart along x, starting at x = 1.
        for (int i=1;i<=45;i++) 
        {
            GameObject enemy = MMOSingleton<GenerateManager>.Instance.GetEnemyByID(i);
            enemy.transform.position = Vector3.zero;
            enemy.transform.position += Vector3.right * i;
        }
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
