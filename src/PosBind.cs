/*
 * Copies the target's world position onto this object every frame and leaves its rotation and
 * scale alone.
 */
using UnityEngine;

public class PosBind : MonoBehaviour
{
    public Transform target;
    Transform myTrans;

    void Awake()
    {
        myTrans = transform;
    }

    void Update()
    {
        myTrans.position = target.position;
    }
}
