/*
 * Destroys its own game object lifeTime seconds after it starts.
 */
using UnityEngine;

public class AutoDestroy : MonoBehaviour
{
    public float lifeTime;
    
    void Start()
    {
        Invoke("Die", lifeTime);
    }

    void Die()
    {
        Destroy(this.gameObject);
    }
}
