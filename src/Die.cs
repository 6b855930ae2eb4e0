/*
 * A physics die: TossDie launches it with an upward force and a random torque, and Update waits
 * for the rigidbody to sleep, reads the face by raycasting upward onto DieValue colliders, and
 * reports through rollDone.
 */
using System;
using UnityEngine;

public class Die : MonoBehaviour
{
    public float forceStrength = 20.0f;
    public float torque = 50.0f;
    public ForceMode forceMode;
    /// <summary>
    /// -1 sets every layer bit, so by default the ray tests all layers.
    /// </summary>
    public LayerMask dieValueColliderLayer = -1;
    public Rigidbody dieRb;

    public enum enDieState { Stopped, Rolling }

    public delegate void RollDone(int dieValue);

    public RollDone rollDone;

    private enDieState dieState;

    private int dieValue = 1;

    public int DieValue
    {
        get
        {
            return this.dieValue;
        }
    }

    public void TossDie()
    {
        // A toss while the die is still moving is ignored.
        if (this.dieState == enDieState.Rolling)
        {
            return;
        }

        dieRb.AddForce(new Vector3(0.1f, 1f, 0.1f) * forceStrength, forceMode);
        dieRb.AddTorque(UnityEngine.Random.onUnitSphere * torque, forceMode);
        this.dieState = enDieState.Rolling;
    }

    void Start()
    {
        this.dieRb = GetComponent<Rigidbody>();
    }

    void Update()
    {

        if (this.dieState == enDieState.Rolling && this.dieRb.IsSleeping())
        {
            // State is set to Stopped first so the retry below is not swallowed by the Rolling
            // guard in TossDie.
            this.dieState = enDieState.Stopped;

            // Did we land on a value-side?
            RaycastHit hit;
            // Only a collider straight above the resting die counts; if none is hit, the die is
            // tossed again until a face is read.
            if (Physics.Raycast(transform.position, Vector3.up, out hit, Mathf.Infinity, dieValueColliderLayer))
            {
                this.dieValue = hit.collider.GetComponent<DieValue>().value;
                if (this.rollDone != null)
                    this.rollDone(this.dieValue);
            }
            else
            {
                /* continue to roll the die until it got a stopped */
                this.TossDie();
            }
        }
    }
}
