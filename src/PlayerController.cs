/*
 * Moves a CharacterController in hops of m_jumpDistance along local z, forward or back. Jump and
 * JumpBack queue the hops, and FixedUpdate starts them only while the player is grounded. Each
 * landing snaps z to the target, calls GameController.OnPlayerJumped and plays a step sound if
 * SoundManager allows it. While the Animator is still enabled, Jump plays a short intro instead,
 * after which ChangeToIdle disables the Animator and calls SetGameStarted. Contact with vehicles
 * or the back trigger reports PlayerCollided.
 */
using UnityEngine;

public class PlayerController : MonoBehaviour
{
    public float speed = 6f;
    public float jumpSpeed = 8f;
    public float gravity = 20f;
    public AudioClip m_stepAudioClip = null;
    public AudioClip m_hitAudioClip = null;
    public AudioClip m_squeakAudioClip = null;
    public AudioClip m_cuckooAudioClip = null;

    private bool m_bJumping = false;

    
    private Vector3 moveDirection = Vector3.zero;
    public float m_jumpDistance = 10f;
    private Vector3 m_nextPosition = Vector3.zero;
    GameController m_gameController;
    /// <summary>
    /// Pending hop counts; a request in one direction clears the other count, so only the latest
    /// direction is kept.
    /// </summary>
    int m_jumpEvents = 0;
    int m_jumpBackEvents = 0;
    Animator m_animator = null;

    void Start()
    {
        m_gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
        m_animator = GetComponent<Animator>();
        if (SoundManager.IsSoundEnabled())
        {
            AudioSource.PlayClipAtPoint(m_cuckooAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
        }
    }
    void ChangeToIdle()
    {
        m_animator.SetInteger("State", 0);
        m_animator.enabled = false;
        transform.rotation = Quaternion.identity;
        m_gameController.SetGameStarted();
    }
    public void Jump()
    {
        // A disabled Animator means the intro is over, so a forward hop is queued. Otherwise the
        // first tap in state 0 plays state 1 at speed 5, and ChangeToIdle runs 0.3 s later; taps
        // in between are dropped because State is then 1.
        if (m_animator.enabled == false)
        {
            m_jumpEvents++;
            m_jumpBackEvents = 0;
        }
        else if (m_animator.GetInteger("State") == 0)
        {
            m_animator.speed = 5f;
            m_animator.SetInteger("State", 1);
            Invoke("ChangeToIdle", 0.3f);
        }
    }
    public void JumpBack()
    {
        m_jumpEvents = 0;
        m_jumpBackEvents++;
    }
    void FixedUpdate()
    {
        CharacterController controller = GetComponent<CharacterController>();
        // New hops start only on the ground, so taps made in mid-air wait in the counters until
        // landing.
        if (controller.isGrounded)
        {
            if (m_bJumping)
            {
                m_bJumping = false;
                Vector3 pos = transform.position;
                // Only z is set to the planned target; x and y keep the position Move left them
                // at.
                pos.z = m_nextPosition.z;
                transform.position = pos;
                m_gameController.OnPlayerJumped();
                if (SoundManager.IsSoundEnabled())
                {
                    AudioSource.PlayClipAtPoint(m_stepAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
                }
            }
            // Horizontal motion is cleared on every grounded step, so with no queued hop only
            // gravity acts.
            moveDirection = Vector3.zero;
            if (m_jumpEvents > 0)
            {
                m_jumpEvents--;
                moveDirection = new Vector3(0f, 0f, 1f);
                moveDirection = transform.TransformDirection(moveDirection);
                moveDirection *= speed;
                moveDirection.y = jumpSpeed;
                // Example: at z = 20 with m_jumpDistance 10, the landing target is 30.
                m_nextPosition.z = transform.position.z + m_jumpDistance;
                m_bJumping = true;
            }
            else if (m_jumpBackEvents > 0)
            {
                m_jumpBackEvents--;
                moveDirection = new Vector3(0f, 0f, -1f);
                moveDirection = transform.TransformDirection(moveDirection);
                moveDirection *= speed;
                moveDirection.y = jumpSpeed;
                m_nextPosition.z = transform.position.z - m_jumpDistance;
                m_bJumping = true;
            }
        }
        // Apply gravity
        moveDirection.y -= gravity * Time.deltaTime;
        // Move the controller
        controller.Move(moveDirection * Time.deltaTime);
    }
    void OnTriggerEnter(Collider other)
    {
        // Both sounds use the same enable check, and the hit clip plays at volume 0.7.
        if (other.tag == "Car" || other.tag == "Truck" || other.tag == "Train" || other.tag == "GameEndBackTrigger")
        {
            if (SoundManager.IsSoundEnabled())
            {
                AudioSource.PlayClipAtPoint(m_hitAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z), 0.7f);
            }
            if (SoundManager.IsSoundEnabled())
            {
                AudioSource.PlayClipAtPoint(m_squeakAudioClip, new Vector3(0f, 0f, Camera.main.transform.position.z));
            }
            GameController gameController = GameObject.FindGameObjectWithTag("GameController").GetComponent<GameController>();
            gameController.PlayerCollided();
        }
    }
    /// <summary>
    /// Controller contacts report collisions for the same tags as the trigger, except Train.
    /// </summary>
    void OnControllerColliderHit(ControllerColliderHit hit)
    {
        if (hit.transform.tag == "Truck")
        {
            Debug.Log("Hit Truck");
            m_gameController.PlayerCollided();
        }
        else if (hit.transform.tag == "Car")
        {
            Debug.Log("Car");
            m_gameController.PlayerCollided();
        }
        else if (hit.transform.tag == "GameEndBackTrigger")
        {
            Debug.Log("GameEndBackTrigger");
            m_gameController.PlayerCollided();
        }
    }
}
