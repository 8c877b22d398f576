/// <summary>
/// Defines which rigidbody values are synchronized.
/// </summary>
public enum OnSerializeRigidBody
{
    OnlyVelocity,
    OnlyAngularVelocity,
    All
}
