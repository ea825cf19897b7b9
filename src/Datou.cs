using UnityEngine;

public class Datou : MonoBehaviour
{
    public float headSize = 1.0f;
    Transform transHead;

    // Use this for initialization
    void Start()
    {
        transHead = transform.Find2("Bip_Head", true);
    }

    // Update is called once per frame
    void LateUpdate()
    {
        // Runs after animation each frame, so the animated head scale is multiplied by headSize; 1
        // leaves it as animated.
        transHead.localScale *= headSize;
    }
}
