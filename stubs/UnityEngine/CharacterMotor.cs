// Stand-in for the CharacterMotor script of Unity's standard character controllers: moves its object by the
// input direction each frame and jumps on inputJump.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public Vector3 inputMoveDirection = Vector3.zero;
    public bool inputJump = false;
    public float maxSpeed = 6, jumpHeight = 1;
    float jumpSpeed;

    public void Update()
    {
        Vector3 move = inputMoveDirection.magnitude > 1 ? inputMoveDirection.normalized : inputMoveDirection;
        transform.position += move * maxSpeed * Time.deltaTime;
        if (inputJump && jumpSpeed == 0) jumpSpeed = Mathf.Sqrt(2 * 9.81f * jumpHeight);
        if (jumpSpeed != 0)
        {
            transform.position += Vector3.up * jumpSpeed * Time.deltaTime;
            jumpSpeed -= 9.81f * Time.deltaTime;
            if (jumpSpeed < -Mathf.Sqrt(2 * 9.81f * jumpHeight)) jumpSpeed = 0;
        }
    }
}
