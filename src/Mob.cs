using UnityEngine;

public class Mob : MonoBehaviour
{
    protected GameObject player;
    protected System.Action<Vector3, Vector3> behave;
    protected float lastAttackTime;

    protected void Wander() { }
    protected void Target(GameObject target, Vector3 gravityUp, Vector3 localUp) { }
}
