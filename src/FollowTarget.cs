/*
 * Turns this object each LateUpdate to face one of Targets, picked by the "NextTarget" PlayerPrefs
 * index that Start resets to 0 along with "EndPoint" and "change"; changing that preference
 * switches the target.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
    public Transform target;
    public Transform[] Targets;
    public GameObject tempObj;
    [HideInInspector]
    public int next = 0;
    public float distance = 6.0f;
    public float height = 1.5f;
    public float heightDamping = 2.0f;
    public float rotationDamping = 3.0f;
    void Start()
    {
        PlayerPrefs.SetInt("NextTarget", 0);
        PlayerPrefs.SetInt("EndPoint", 0);
        PlayerPrefs.SetInt("change", 0);
    }

    void LateUpdate()
    {

        tempObj = NextTarget(PlayerPrefs.GetInt("NextTarget"));
        target = tempObj.transform;
        if (!target)
            return;
        float wantedRotationAngle = target.eulerAngles.y;
        float currentRotationAngle = transform.eulerAngles.y;
        // Blends yaw toward the target's at rotationDamping per second, then LookAt sets the final
        // facing toward the target.
        currentRotationAngle = Mathf.LerpAngle(currentRotationAngle, wantedRotationAngle, rotationDamping * Time.deltaTime);
        transform.Rotate(new Vector3(0, currentRotationAngle, 0));
        transform.LookAt(target);
    }
    GameObject NextTarget(int n)
    {
        return Targets[n].gameObject;

    }
}
