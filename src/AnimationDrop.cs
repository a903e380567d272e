using UnityEngine;

public class AnimationDrop : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        // sprite must be assigned before Start. This object snaps to it once and does not follow
        // it afterwards.
        transform.position = sprite.transform.position;
        animator = GetComponent<Animator>();
    }
    public IUserPart sprite;
    private Animator animator;
    // Update is called once per frame
    void Update()
    {
        animator.SetBool("IsFree", sprite.isFree);
    }
}
