/*
 * Contract for legs: scaled left and right movement plus a rigidbody update.
 */
using UnityEngine;

public abstract class IUserLegs : IUserPart
{
    public abstract void MoveLeft(float coef);
    public abstract void MoveRight(float coef);

    public abstract void UpdateRigidBody();
}
