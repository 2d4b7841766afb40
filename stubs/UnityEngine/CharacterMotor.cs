// Stand-in for the CharacterMotor script of Unity's standard character controllers: moves its object by the
// input direction each frame and jumps on inputJump.
using UnityEngine;

public class CharacterMotor : MonoBehaviour
{
    public Vector3 inputMoveDirection = Vector3.zero;
    public bool inputJump = false;
    const float speed = 6, takeOff = 4.43f; // a jump one unit high under gravity
    float rise; // vertical speed of a jump under way, 0 on the ground

    public void Update()
    {
        Vector3 move = inputMoveDirection.magnitude > 1 ? inputMoveDirection.normalized : inputMoveDirection;
        transform.position += move * speed * Time.deltaTime;
        if (inputJump && rise == 0) rise = takeOff;
        if (rise == 0) return;
        transform.position += Vector3.up * rise * Time.deltaTime;
        rise -= 9.81f * Time.deltaTime;
        if (rise < -takeOff) rise = 0;
    }
}
