/*
 * Moves a camera toward the first player's position plus a fixed offset, and widens or narrows its
 * field of view with the distance between two players, once StartFollow has been called.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public float moveSpeed = 1.2f;

    public float fieldOffest = 10f;

    public float minValue = 25f;

    public float maxValue = 65f;

    public Transform player1;

    public Transform player2;

    private Vector3 offset;

    private Camera _camera;

    public bool isFollow;

    private void Awake()
    {
        _camera = GetComponent<Camera>();
    }

    public void StartFollow(GameObject go1, GameObject go2)
    {
        player1 = go1.transform;
        player2 = go2.transform;
        // The offset is captured once here, so the camera keeps its starting position relative to
        // player1.
        offset = transform.position - player1.position;
        isFollow = true;
    }

    public void StopFollow()
    {
        player1 = null;
        player2 = null;
        offset = Vector3.zero;
        isFollow = false;
    }

    private void LateUpdate()
    {
        if (!isFollow)
            return;
        if (player1 == null || player2 == null)
        {
            StopFollow();
            return;
        }

        var dis = Vector3.Distance(player1.position, player2.position);
        transform.position = Vector3.Lerp(transform.position, player1.position + offset,
            Time.deltaTime * moveSpeed * 0.2f);
        // Example: players 4 units apart give 40, which is within range; 8 apart give 80, capped
        // at 65.
        var value = Mathf.Clamp(dis * fieldOffest, minValue, maxValue);
        _camera.fieldOfView = Mathf.Lerp(_camera.fieldOfView, value, Time.deltaTime * moveSpeed);
    }
}
