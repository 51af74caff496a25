/*
 * Plays a spinning piece's hit and death feedback. A hit plays a fixed clip plus one of four
 * random metal clips, and a pooled particle burst appears at a struck object tagged
 * GameController. The death effect runs once: it swaps child materials, fires child animators and
 * spawns deathPrefab under this object. Start sets up the pool that the collision effect draws
 * from.
 */
using UnityEngine;

public class GyroEffect : MonoBehaviour
{
    public GameObject deathPrefab;  // 陀螺死亡模式
    public GameObject pengzhuangPrefab;

    public Animator[] deathAnimator;
    public Material deathMaterial;  // 死亡材质

    private ObjectPool gyroCollisionPool;   // 撞击特效陀螺对象池
    private bool isPlay;
    
    // Start is called before the first frame update
    void Start() {
        gyroCollisionPool = MMOSingleton<ObjectPoolManager>.Instance.CreatePool<ObjectPool>("gyroCollisionPool");
        gyroCollisionPool.Prefab = pengzhuangPrefab;
    }

    /// <summary>
    /// 当碰撞的时候播放的音效
    /// </summary>
    public void PlayCollisionAudio() {
        MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/collide_other_add");
        // Random.Range with integer arguments excludes the upper bound, so it returns 1 to 4 and
        // each clip case is equally likely.
        switch (Random.Range(1, 5)) {
            case 1:
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/collide_metal_random01");
                break;
            case 2:
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/collide_metal_random02");
                break;
            case 3:
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/collide_metal_random03");
                break;
            case 4:
                MMOSingleton<AudioManager>.Instance.PlayClipAudio("Audio/Clip/collide_metal_random04");
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 当碰撞陀螺的时候播放的特效
    /// </summary>
    /// <param name="targetTran"></param>
    public void PlayCollisionEffect(Transform targetTran) {
        if (targetTran.gameObject.tag == "GameController") {
            // Takes a burst from the pool named in Start at the target's position and plays its
            // particle system.
            GameObject pengzhuang = MMOSingleton<ObjectPoolManager>.Instance.GetObject("gyroCollisionPool", targetTran.position, 2);
            pengzhuang.GetComponent<ParticleSystem>().Play();
        }
    }

    /// <summary>
    /// 陀螺的死亡特效
    /// </summary>
    public void PlayDeathEffect() {
        // isPlay is set before the checks, so even a run that stops for too few animators blocks
        // every later call.
        if (isPlay) {
            return;
        }
        isPlay = true;
        deathAnimator = GetComponentsInChildren<Animator>();
        if (deathAnimator == null || deathAnimator.Length <= 2) {
            Debug.Log("陀螺组件丢失");
            return;
        }
        MeshRenderer[] childrenMeshRenderer = GetComponentsInChildren<MeshRenderer>();
        for (int i = 0; i < childrenMeshRenderer.Length; i++) {
            // Pairs the i-th child renderer with the i-th child animator by index.
            deathAnimator[i].enabled = true;
            childrenMeshRenderer[i].material = deathMaterial;
            deathAnimator[i].SetTrigger("rongjie");
        }

        Instantiate(deathPrefab, transform);
    }
}
