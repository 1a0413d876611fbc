/*
 * Moves a wandering animal with a CharacterController. Each frame a think timer may randomly
 * switch it between idling and walking. It then adds accumulated fall velocity and moves. While
 * walking, it turns and steers toward a point taken from a NavMesh path to the current waypoint,
 * and steps through the waypoints in a cycle. Path corners computed on one walking frame set the
 * steering point on the next.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Cow : MonoBehaviour
{
	private float fallvelocity;

	private Vector3 moveDirection = Vector3.zero;

	private Vector3 direction;

	public float GravityMult = 1f;

	public float Slip = 10f;

	public float Speed = 3f;

	public float DistanceToGround = 0.1f;

	public Transform Myself;

	public Vector3 targetPosition;

	public int timethink;

	public Cow.State state;

	private CharacterController characterController;

	private bool isDead;

	private bool away;

    public NavMeshPath nmp;
    public int nextWayPoint;
    public Transform moveTarget;
    public float nextPointRadius;
    public float stoppingDistance;
    public float remainingDistance;

    public List<Transform> wayPoints;

    private Vector3 point;
    private Transform _parent;

	private bool isGrounded;

	private void Start()
	{
        _parent = transform.root;
        nmp = new NavMeshPath();
		if (Myself == null)
		{
			Myself = base.gameObject.transform;
		}
		this.characterController = base.GetComponent<CharacterController>();
	}

	private void Update()
	{
		// The timer counts frames, not seconds. Integer Random.Range excludes its maximum, so a
		// new span is 100 to 499 frames and the cast state is 0 or 1, meaning Idle or Walk.
		if (this.timethink <= 0)
		{
			this.timethink = UnityEngine.Random.Range(100, 500);
			this.state = (Cow.State)UnityEngine.Random.Range(0, 2);
		}
		else
		{
			this.timethink--;
		}
		this.isGrounded = this.GroundChecking();
		this.targetPosition.y = base.transform.position.y;
        Quaternion targetRotation = Quaternion.LookRotation((point - transform.position).normalized);

        if (this.state != Cow.State.Idle)
		{
			base.transform.rotation = Quaternion.Lerp(base.transform.rotation, targetRotation, Time.deltaTime * 3f);
		}
        switch (this.state)
		{
		case Cow.State.Idle:
			Myself.GetComponent<Animator>().SetBool("walk", false);
			this.moveDirection = Vector3.zero;
			break;
		case Cow.State.Walk:
			Myself.GetComponent<Animator>().SetBool("walk", true);
            this.direction = (point - transform.position).normalized;
            this.moveDirection = Vector3.Lerp(this.moveDirection, this.direction, Time.deltaTime * this.Slip);
			this.Patrol();
			break;
        }
		this.moveDirection.y = this.fallvelocity;
		if (this.characterController != null && this.characterController.enabled)
		{
			this.characterController.Move(this.moveDirection * this.Speed * Time.deltaTime);
		}
		if (!this.isGrounded)
		{
			// Gravity is 90 times GravityMult per second and is added only while not grounded.
			this.fallvelocity -= 90f * this.GravityMult * Time.deltaTime;
		}
    }
    
public bool GroundChecking()
	{
		// Grounding needs a Collider. The fallback raycast starts at its bounds center and reaches
		// DistanceToGround plus 0.1 below it.
		if (GetComponent<Collider>())
		{
			if (this.characterController.isGrounded)
			{
				return true;
			}
			RaycastHit raycastHit;
			if (Physics.Raycast(GetComponent<Collider>().bounds.center, -Vector3.up, out raycastHit, this.DistanceToGround + 0.1f))
			{
				return true;
			}
		}
		return false;
    }

    void Patrol()
    {
        // GetPos reads the corners left from the previous walking frame before Move replaces the
        // path. On the first frame the path has no corners, so point stays as it was.
        GetPos();
        Move();
        remainingDistance = Vector3.Distance(gameObject.transform.position, wayPoints[nextWayPoint].position);
        if (remainingDistance <= stoppingDistance)
        {
            // The index wraps to the start: with three waypoints, index 2 becomes 0.
            nextWayPoint = ++nextWayPoint % wayPoints.Count;
        }
	}

    void Move()
    {
		NavMesh.CalculatePath(gameObject.transform.position, wayPoints[nextWayPoint].position, NavMesh.AllAreas, nmp);
        for (int i = 0; i < nmp.corners.Length - 1; i++)
        {
            Debug.DrawLine(nmp.corners[i], nmp.corners[i + 1], Color.red);
        }
    }

    void GetPos()
    {
        int i = 1;
		// The loop runs at most once. With t = deltaTime*5, about 0.08 at 60 fps, point lies just
		// off the second corner toward the first. Fewer than two corners leave point unchanged.
		while (i < nmp.corners.Length)
        {
			point = Vector3.Lerp(nmp.corners[i], nmp.corners[i - 1], Time.deltaTime * 5);
			break;
		}

    }

	public enum State
	{
		Idle,
		Walk
	}
}
