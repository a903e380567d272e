/*
 * Turns player input into actions of the attached body parts and handles picking up, swapping and
 * dropping those parts. Each frame, Update first picks the nearest loose part from
 * m_BodyPartsInRange, which the trigger callbacks fill and empty. It then drives facing, a rocking
 * rotation, movement, jumps and abilities through the slots Head, Body, Legs, LeftHand, RightHand
 * and BackPart. Swaps go through SwapPartOfBody, which drops the old part with DropBodyPart and
 * has SetPartParams place the new one at a fixed local offset. Damage removes one detachable part
 * per hit.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using Debug = UnityEngine.Debug;

public class PlayerController : ICharController
{
    // VISUAL FILTER
    public CVDFilter filter;

    /// <summary>
    /// GetDamage lowers this with no floor, and each legs pickup raises it by one, capped at
    /// MAX_HEALTH.
    /// </summary>
    public int Health = MAX_HEALTH;

    /// <summary>
    /// _Rotation is a yaw in degrees that rocks between about -1 and 46 while walking on the
    /// ground. _AngularVelocity is its per-frame step, whose sign flips at either end, and
    /// _RotationCoef mirrors the applied yaw for the facing direction.
    /// </summary>
    private int _AngularVelocity;
    private int _Rotation;
    private int _RotationCoef;

    private bool isRightDir = true;
    private Vector3 lastPosition = new Vector3(0, 0, 0);

    /// <summary>
    /// Facing is kept after input stops. Only CheckBackToFlip changes it, so FlipBack runs once per
    /// turn.
    /// </summary>
    private bool m_CurrentIsRight = true;
    private SpriteRenderer HeadSpriteRenderer;

    // MAX HEALTH
    public const int MAX_HEALTH = 5;

    public GameObject _ItemTips;

    public Vector2 _SpawnPoint;

    private bool IsOnGround;

    private enum WhatPartOfBodyToChange
    {
        INVALID = -1, HEAD = 0, BODY = 1, LEFT_HAND = 2, RIGHT_HAND = 3, BACK = 4, LEGS = 5
    }

    private List<GameObject> m_BodyPartsInRange; // Detect part only in range
    private GameObject m_SelectedBodyPart;       // Marked part to take

    /// <summary>
    /// Seconds left before another F pickup is accepted. It is set to 0.3 after each pickup, so
    /// holding F does not swap parts on every frame.
    /// </summary>
    private float m_PickupTimer;
    private void Start()
    {
        IsOnGround = false;
        InitCharParts();

        _AngularVelocity = 1;
        _Rotation = 0;
        _RotationCoef = -1;

        HeadSpriteRenderer = Head.GetComponent<SpriteRenderer>();

        m_BodyPartsInRange = new List<GameObject>();

        // The start position is reused as the respawn point when the player leaves the Playzone
        // trigger.
        _SpawnPoint = transform.position;
    }

    private void FlipBack()
    {
        if (BackPart != null)
        {
            BackPart.gameObject.transform.rotation = Quaternion.Euler(0, m_CurrentIsRight ? 0 : 180, 0);

            // Mirrors the local x offset. A back part at -0.15 behind a right-facing player moves
            // to 0.15 when the player turns left, matching the BACK offsets in SetPartParams.
            BackPart.gameObject.transform.localPosition = new Vector3(-BackPart.gameObject.transform.localPosition.x,
                BackPart.gameObject.transform.localPosition.y, BackPart.gameObject.transform.localPosition.z);
        }
    }

    private void CheckBackToFlip(bool isRight)
    {
        // Acting only on a change matters because FlipBack negates the offset; calling it every
        // frame would swap the part from side to side on every frame.
        if (m_CurrentIsRight != isRight)
        {
            m_CurrentIsRight = isRight;
            FlipBack();
        }
    }

    /// <summary>
    /// Axis values within EPSILON of zero count as no input, so a value near zero neither turns nor
    /// moves the player.
    /// </summary>
    private const float EPSILON = 0.01f;
    private const int LEFT_MOUSE_BUTTON = 0;
    private const int RIGHT_MOUSE_BUTTON = 1;
    private const KeyCode BACK_PART_USE_KEY = KeyCode.LeftShift;

    void Update()
    {
        SetSelectedBodyPart();

        float horizontal = Input.GetAxis("Horizontal");
        lastPosition = transform.position;

        if (Mathf.Abs(horizontal) > EPSILON)
        {
            CheckBackToFlip(horizontal > 0);
        }
        
        // The back part is told the kept facing, so with no input it keeps the last direction.
        BackPart?.ReceiveEvent(m_CurrentIsRight ? EventType.MOVE_RIGHT : EventType.MOVE_LEFT);

        if (BackPart != null)
        { 
            BackPart.gameObject.transform.rotation = Quaternion.Euler(0, m_CurrentIsRight ? 0 : 180, 0);
        }

        if (Legs != null && Mathf.Abs(horizontal) > EPSILON)
        {
            
            // While moving right, _RotationCoef -1 makes the applied yaw negative; while moving
            // left it becomes positive.
            if (horizontal > 0)
            {
                isRightDir = true;
                if (HeadSpriteRenderer != null)
                {
                    HeadSpriteRenderer.flipX = false;
                }

                _RotationCoef = -1;

                Legs.MoveRight(horizontal);
                // The rocking only advances on the ground; in the air _Rotation keeps its value.
                if (IsOnGround)
                {
                    _Rotation += _AngularVelocity;
                }
            }
            else
            {
                isRightDir = false;
                if (HeadSpriteRenderer != null)
                HeadSpriteRenderer.flipX = true;

                _RotationCoef = 1;
                Legs.MoveLeft(horizontal);

                if (IsOnGround)
                {
                    _Rotation -= _AngularVelocity;
                }
            }

            // Example with step 1, moving right on the ground: _Rotation climbs 0, 1, up to 46,
            // where the step turns to -1. It then falls back to -1, where the step turns to +1
            // again. The lower bound is checked in the air too.
            if ((IsOnGround && _Rotation > 45) || _Rotation < 0)
            {
                _AngularVelocity = -_AngularVelocity;
            }
        }
        else
        {
            // With no input, the rocking decays by one degree per frame until it reaches 0.
            if (_Rotation > 0)
                _Rotation -= 1;
        }

        // WingsController reads this yaw back through transform.forward to choose its dash
        // direction.
        transform.localRotation = Quaternion.Euler(new Vector3(0, _RotationCoef*_Rotation, 0));

        if (Legs != null)
        {
            //Jump
            if (Input.GetKeyDown("space"))
            {
                Debug.Log("Jump");
                // Legs.UseAbility itself refuses the jump when the legs are not armed by ground
                // contact or are still reloading.
                Legs.UseAbility();
            }
        }

        // Because of the else-if, a left click wins when both buttons go down in the same frame.
        if (LeftHand != null && Input.GetMouseButtonDown(LEFT_MOUSE_BUTTON))
        {
            LeftHand.UseAbility();
        }
        else if (RightHand != null && Input.GetMouseButtonDown(RIGHT_MOUSE_BUTTON))
        {
            RightHand.UseAbility();
        }

        // E deals one point of damage through GetDamage, which also drops one part.
        if (Input.GetKeyDown(KeyCode.E))
        {
            GetDamage(1);
        }
        
        if (BackPart != null)
        {
            // GetKey rather than GetKeyDown: the ability is requested on every frame the key is
            // held, so the back part's own reload decides how often it fires.
            if (Input.GetKey(BACK_PART_USE_KEY))
            {
                BackPart?.UseAbility();
            }
        }
    }

    /// <summary>
    /// This runs on every physics step while overlapping. The legs therefore receive
    /// GROUND_COLLISION repeatedly, and their jump is re-armed for as long as a ground trigger is
    /// touched.
    /// </summary>
    public void OnTriggerStay2D(Collider2D other)
    {
        if (other.tag == "Ground")
        {
            IsOnGround = true;
            Legs.ReceiveEvent(EventType.GROUND_COLLISION);
        }

        if (other.tag == "PartOfBody")
        {
            // The Find check keeps each part object in the list only once despite the repeated
            // stay callbacks.
            if (m_BodyPartsInRange.Find(o => o == other.gameObject) == null)
            {
                m_BodyPartsInRange.Add(other.gameObject);
                Debug.Log("added new body part!");
            }
        }
    }

    public void OnTriggerExit2D(Collider2D other)
    {
        if (other.tag == "Ground")
        {
            // Leaving any ground trigger clears IsOnGround, even if another ground trigger still
            // overlaps; the next stay callback sets it again.
            IsOnGround = false;
            Legs.ReceiveEvent(EventType.OTHER_COLLISION);
        }

        if (other.tag == "PartOfBody")
        {
            if (m_BodyPartsInRange.Find(o => o == other.gameObject) != null)
            {
                m_BodyPartsInRange.Remove(other.gameObject);
                Debug.Log("remove body part!");
            }
        }

        // Leaving the Playzone trigger puts the player back at _SpawnPoint with its velocity
        // cleared.
        if (other.tag == "Playzone")
        {
            transform.position = _SpawnPoint;
            GetComponent<Rigidbody2D>().velocity = Vector2.zero;
        }
    }

    private void SetSelectedBodyPart()
    {
        if (m_PickupTimer > 0)
        {
            m_PickupTimer -= Time.deltaTime;
        }

        // With nothing in range, the selection and the tip are cleared and no pickup can happen.
        if (!m_BodyPartsInRange.Any())
        {
            m_SelectedBodyPart = null;
            if (_ItemTips != null)
            {
                _ItemTips.SetActive(false);
            }

            return;
        }

        // The nearest part wins. Because the comparison is strict, a tie keeps the earlier list
        // entry.
        float minDistance = Vector3.Distance(gameObject.transform.position, m_BodyPartsInRange[0].transform.position);
        m_SelectedBodyPart = m_BodyPartsInRange[0];

        foreach (var part in m_BodyPartsInRange)
        {
            var distance = Vector3.Distance(gameObject.transform.position, part.transform.position);

            if (distance < minDistance)
            {
                minDistance = distance;
                m_SelectedBodyPart = part;
            }
        }

        // The tip's second child must carry a UI Text; its label becomes the F prompt with the
        // part's ItemName.
        if (_ItemTips != null)
        {
            _ItemTips.SetActive(true);
            _ItemTips.transform.position = m_SelectedBodyPart.transform.position;
            var name = m_SelectedBodyPart.GetComponent<IUserPart>().ItemName;
            name = "<b>F</b> to pickup \n'" + name + "'";
            _ItemTips.transform.GetChild(1).GetComponent<UnityEngine.UI.Text>().text = name;
        }

        var pickUpButton = KeyCode.F;

        if (Input.GetKey(pickUpButton) && m_PickupTimer <= 0)
        {
            Debug.Log("F");
            // Components are tested in this order and the first match wins. ShamanLeftHand is
            // handled by the LeftHand branch, and TailController and WingsController by the
            // BackController branch.
            if (m_SelectedBodyPart.GetComponent<Head>())
            {
                IUserPart part = m_SelectedBodyPart.GetComponent<Head>();
                if (part != null)
                {
                    Debug.Log("Head");

                    // A new random filter is chosen only when a head is already attached, not for
                    // the first head.
                    if (Head != null && filter != null)
                    {
                        filter.ChangeRandom();
                    }

                    SwapPartOfBody(ref Head, ref part, WhatPartOfBodyToChange.HEAD);
                }
            }
            else if (m_SelectedBodyPart.GetComponent<Body>())
            {
                IUserPart part = m_SelectedBodyPart.GetComponent<Body>();
                if (part != null)
                {
                    Debug.Log("Body");
                    SwapPartOfBody(ref Body, ref part, WhatPartOfBodyToChange.BODY);
                }
            }
            else if (m_SelectedBodyPart.GetComponent<LegsController>())
            {
                // Legs do not use SwapPartOfBody; the pickup also adds one health point, up to
                // MAX_HEALTH, and moves the body reference to the new part.
                LegsController part = m_SelectedBodyPart.GetComponent<LegsController>();
                if (part != null)
                {
                    // Example: at 4 health a legs pickup gives 5, and at 5 health it stays 5.
                    Health = System.Math.Min(Health + 1, MAX_HEALTH);
                    Debug.Log("Legs");

                    // The Rigidbody2D is removed so the part moves with the player as a child;
                    // Destroy takes effect at the end of the frame.
                    if (part.gameObject.GetComponent<Rigidbody2D>())
                        Destroy(part.gameObject.GetComponent<Rigidbody2D>());

                    // The current legs' world position is read before DropBodyPart detaches them.
                    var currentPos = this.Legs.transform.position;

                    DropBodyPart(Legs);

                    part.gameObject.transform.SetParent(gameObject.transform);

                    // Legs must be replaced before SetPartParams, which reads the Legs field to
                    // find the part to place.
                    Legs = part;
                    SetPartParams(currentPos, WhatPartOfBodyToChange.LEGS);

                    // The new legs then cache the player's Rigidbody2D, so movement and jumps act
                    // on the player.
                    Legs.userObject = gameObject;
                    Legs.UpdateRigidBody();
                }
            }
            else if (m_SelectedBodyPart.GetComponent<LeftHand>())
            {
                IUserPart part = m_SelectedBodyPart.GetComponent<LeftHand>();
                if (part != null)
                {
                    Debug.Log("LeftHand");
                    SwapPartOfBody(ref LeftHand, ref part, WhatPartOfBodyToChange.LEFT_HAND);
                }
            }
            else if (m_SelectedBodyPart.GetComponent<RightHand>())
            {
                IUserPart part = m_SelectedBodyPart.GetComponent<RightHand>();
                if (part != null)
                {
                    Debug.Log("RightHand");
                    SwapPartOfBody(ref RightHand, ref part, WhatPartOfBodyToChange.RIGHT_HAND);
                }
            }
            else if (m_SelectedBodyPart.GetComponent<BackController>())
            {
                IUserPart part = m_SelectedBodyPart.GetComponent<BackController>();
                if (part != null)
                {
                    Debug.Log("BackController");

                    // Reset before attaching so the back rotation set in SetPartParams is not
                    // combined with its dropped pose.
                    part.gameObject.transform.rotation = Quaternion.identity;
                    part.gameObject.transform.localRotation = Quaternion.identity;

                    SwapPartOfBody(ref BackPart, ref part, WhatPartOfBodyToChange.BACK);
                }
            }

            // The 0.3 second lockout is set even when the selected object matched none of the part
            // types.
            m_PickupTimer = 0.3f;
        }
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (other.tag == "Ground")
        {
            IsOnGround = true;
            Legs.ReceiveEvent(EventType.GROUND_COLLISION);
        }
    }

    /// <summary>
    /// oldPart is passed by ref to a player slot such as Head, so assigning it below replaces the
    /// slot itself.
    /// </summary>
    private void SwapPartOfBody(ref IUserPart oldPart, ref IUserPart newPart,
        WhatPartOfBodyToChange whatPartOfBody)
    {
        if (newPart.gameObject.GetComponent<Rigidbody2D>())
            Destroy(newPart.gameObject.GetComponent<Rigidbody2D>());

        if (oldPart == null)
        {
            // With an empty slot, the part is placed from the player's position; otherwise it is
            // placed from the old part's position, read before that part is dropped.
            var currentPos = gameObject.transform.position;
            // Set as child from player
            newPart.gameObject.transform.SetParent(gameObject.transform);
            oldPart = newPart;
            SetPartParams(currentPos, whatPartOfBody);
        }
        else
        {
            var breakPos = oldPart.transform.position;

            DropBodyPart(oldPart);

            newPart.gameObject.transform.SetParent(gameObject.transform);

            // The slot must hold the new part before SetPartParams, which reads the slot to find
            // what to place.
            oldPart = newPart;

            SetPartParams(breakPos, whatPartOfBody);
        }

        // Set this to userObaje
        oldPart.userObject = gameObject;

        // Connect skin
        if (whatPartOfBody == WhatPartOfBodyToChange.HEAD)
        {
            HeadSpriteRenderer = oldPart?.GetComponent<SpriteRenderer>();
        }
    }

    private void SetPartParams(Vector3 playerPosition, WhatPartOfBodyToChange whatPartOfBody)
    {
        IUserPart part = null;
        Vector3 vectorPosition;
        Vector3 vectorScale;
        Quaternion rotateQuaternion;

        // Each slot has a fixed local offset, scale and rotation. For BACK these follow the
        // facing: facing right gives x -0.15 and no rotation, facing left gives x 0.15 and a 180
        // degree yaw.
        switch (whatPartOfBody)
        {
            case WhatPartOfBodyToChange.HEAD:
            {
                part = Head;
                vectorPosition = new Vector3(0, 0.07f, 0);
                vectorScale = new Vector3(1, 1, 1);
                rotateQuaternion = Quaternion.identity;
                break;
            }

            case WhatPartOfBodyToChange.BODY:
            {
                part = Body;
                vectorPosition = new Vector3(0, -0.06f, 0);
                vectorScale = new Vector3(1f, 1.215f, 1f);
                rotateQuaternion = Quaternion.identity;
                break;
            }

            case WhatPartOfBodyToChange.LEGS:
            {
                part = Legs;
                vectorPosition = new Vector3(0, -0.10f, 0);
                vectorScale = new Vector3(1f, 1f, 1f);
                rotateQuaternion = Quaternion.identity;
                break;
            }

            case WhatPartOfBodyToChange.RIGHT_HAND:
            {
                part = RightHand;
                vectorPosition = new Vector3(0.09f, -0.06f, 0);
                vectorScale = new Vector3(1f, 2f, 1f);
                rotateQuaternion = Quaternion.Euler(0, 0, 0);
                break;
            }

            case WhatPartOfBodyToChange.LEFT_HAND:
            {
                part = LeftHand;
                vectorPosition = new Vector3(-0.09f, -0.06f, 0f);
                vectorScale = new Vector3(1f, 2f, 1f);
                // The left hand is mirrored by a 180 degree yaw.
                rotateQuaternion = Quaternion.Euler(0, 180, 0);
                break;
            }

            case WhatPartOfBodyToChange.BACK:
            {
                part = BackPart;
                vectorPosition = new Vector3(m_CurrentIsRight ? -0.15f : 0.15f, 0.0f, 0.1f);
                vectorScale = new Vector3(1f, 1, 1f);
                rotateQuaternion = Quaternion.Euler(0, m_CurrentIsRight ? 0 : 180, 0);
                break;
            }

            // INVALID or any other value returns without touching a part.
            default: return;
        }

        // The part is deactivated while its transform is set and is reactivated afterwards.
        part.gameObject.SetActive(false);
        part.transform.position = playerPosition;
        part.transform.localPosition = vectorPosition;
        part.transform.rotation = rotateQuaternion;
        part.transform.localRotation = rotateQuaternion;
        part.transform.localScale = vectorScale;
        part.gameObject.SetActive(true);
    }

    public void SetImpulse(Vector3 fromPos, float impulse)
    {
        // While the owner's tail hit is active, impulses are ignored here and damage is ignored in
        // GetDamage.
        if ((BackPart != null) && (BackPart as TailController) && (BackPart as TailController)._IsStartHit)
        {
            return;
        }
        
        // The one-off impulse points from the player toward fromPos and is scaled by impulse.
        gameObject.GetComponent<Rigidbody2D>()
            .AddForce(Vector3.Normalize(fromPos - gameObject.transform.position) * impulse, ForceMode2D.Impulse);
    }

    public void GetDamage(int damage)
    {
        if ((BackPart != null) && (BackPart as TailController) && (BackPart as TailController)._IsStartHit)
        {
            return;
        }

        Debug.Log($"Damage: {damage}");
        // Health falls by the full damage, but at most one part is dropped, tried in the order
        // head, back part, left hand, right hand. Legs and body are never dropped, and with none
        // of these attached only health changes.
        Health -= damage;
        if (this.Head != null)
        {
            DropBodyPart(Head);
            Head = null;
            HeadSpriteRenderer = null;

            return;
        }
        else if (BackPart != null)
        {
            DropBodyPart(BackPart);
            BackPart = null;

            return;
        }
        else if (LeftHand != null)
        {
            DropBodyPart(LeftHand);
            LeftHand = null;

            return;
        }
        else if (RightHand != null)
        {
            DropBodyPart(RightHand);
            RightHand = null;

            return;
        }

    }

    private void DropBodyPart(IUserPart part)
    {
        if (part == null)
        {
            return;
        }

        // Clearing userObject makes the part's own Update report it as free.
        part.userObject = null;

        // The player's circle colliders are the template for the loose part's colliders added
        // below.
        var allColliders = gameObject.GetComponents<CircleCollider2D>();
        Debug.Log(allColliders);

        part.gameObject.transform.rotation = Quaternion.identity;
        part.gameObject.transform.localRotation = Quaternion.identity;
        part.gameObject.transform.SetParent(null);
        part.userObject = null;

        // AddComponent gives null when the part already has a Rigidbody2D, so the existing one is
        // fetched instead.
        var partRigidbody = part.gameObject.AddComponent<Rigidbody2D>();
        if (partRigidbody == null)
            partRigidbody = part.gameObject.GetComponent<Rigidbody2D>();

        // An upward impulse of 5 pops the loose part off the player.
        partRigidbody.AddForce(Vector2.up * 5, ForceMode2D.Impulse);

        // One circle is added per player circle: each trigger circle becomes a default-sized
        // trigger, and each solid one becomes a solid circle of radius 0.05.
        foreach (var c in allColliders)
        {
            if (c.isTrigger)
            {
                part.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
            }
            else
            {
                part.gameObject.AddComponent<CircleCollider2D>().radius = 0.05f;
            }
        }

        part = null;
    }

    private void Die()
    {

    }
}
