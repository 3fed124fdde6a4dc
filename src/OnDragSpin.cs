/*
 * Spins an object about the screen Z axis as the finger drags around its screen-space centre, then
 * lets it coast after release. OnPress records the touch angle relative to the object's facing,
 * OnDrag turns the object to follow the finger, and OnDragEnd picks a target angle and speed from
 * the last drag step. Each frame, Update eases toward that target while nothing is pressed.
 */
using UnityEngine;

public class OnDragSpin : MonoBehaviour {
	public float	speed 			= 10;
	public float	dragEndMovement = 10;
	
	Vector2 	mStartTouchPos;
	Vector2 	mCenterPos;
	Transform	mTrans;
	
	float		mStartDegree;
	float		mCurrentDegree;
	bool		mIsPressed;
	float		mOldTime;
	
	Vector2		mLastOldTouchDir;
	Vector2		mLastNewTouchDir;
	Vector2		mLastOldTouchPos;
	Vector2		mLastNewTouchPos;
	
	Quaternion	mMoveRot;
	
	float		mSpeed;
	float		mDragEndMovement;
	
	// Use this for initialization
	void Awake()
	{
		mTrans = transform;
		mSpeed = speed;
	}
	
	void OnEnable()
	{
		mMoveRot = Quaternion.identity;
	}
	
	public void OnPress(bool _isPressed)
	{
		mIsPressed = _isPressed;
		
		if(!mIsPressed)
			return;
		
		// 중심좌표 계산.
		mCenterPos = UICamera.currentCamera.WorldToScreenPoint(mTrans.position);
		
		mStartTouchPos = UICamera.currentTouch.pos;
		Vector3 dir = mStartTouchPos - mCenterPos;
		
		mLastNewTouchDir = dir;
		mLastNewTouchPos = UICamera.currentTouch.pos;
		
		mStartDegree = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		// Subtracting the object's current angle stops it from snapping. For example, touching at
		// 90° while the object faces 30° stores 60°, so moving the finger to 120° sets the
		// rotation to 60°, the same 30° turn as the finger.
		mStartDegree -= Mathf.Atan2(mTrans.right.y, mTrans.right.x) * Mathf.Rad2Deg;
	}
	
	public void OnDrag()
	{
		Vector3 dir = UICamera.currentTouch.pos - mCenterPos;
		
		mLastOldTouchDir = mLastNewTouchDir;
		mLastNewTouchDir = dir;
		
		mLastOldTouchPos = mLastNewTouchPos;
		mLastNewTouchPos = UICamera.currentTouch.pos;
		
		mCurrentDegree = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - mStartDegree;
		
		mTrans.rotation = Quaternion.AngleAxis(mCurrentDegree, Vector3.forward);
		
		mOldTime = Time.time;
	}
	public void OnDragEnd()
	{
		Vector3 cur = UICamera.currentTouch.pos - mCenterPos;
		// The 2D cross product of the previous drag direction and the release direction; a
		// negative value means the finger was turning clockwise.
		float	val	= mLastOldTouchDir.x * cur.y - mLastOldTouchDir.y * cur.x;
		
		float	timer = Time.time - mOldTime;
		// If no drag came in the last 0.15 s, the distance becomes zero, so both the speed and the
		// extra angle are zero and the object does not coast.
		if(timer >= 0.15f)
		{
			mLastOldTouchPos = UICamera.currentTouch.pos;
		}
		
		float dis = Vector2.Distance(mLastOldTouchPos, UICamera.currentTouch.pos);
		
		// The distance of the last step times dragEndMovement, capped at 30 degrees. For example,
		// a 2-unit step with the defaults gives 20 degrees, and mSpeed = 10 × 20 × 0.1 = 20.
		float clamp = Mathf.Clamp(dragEndMovement * dis, -30, 30);
		mSpeed = speed * clamp * 0.1f;
		
		if(0 > val)
			mDragEndMovement = mTrans.eulerAngles.z - clamp;
		else
			mDragEndMovement = mTrans.eulerAngles.z + clamp;
		
		Vector3 euler = new Vector3(0, 0, mDragEndMovement);
		mMoveRot = Quaternion.Euler(euler);
	}
	
	void DecelRot()
	{
		if(mIsPressed)
		{
			// While pressed, the target follows the live rotation, so easing starts from wherever
			// the finger left the object.
			mMoveRot = mTrans.rotation;
			return;
		}
		
		// A factor of mSpeed × deltaTime covers a fraction of the remaining angle each frame, so
		// the spin slows as it nears the target.
		mTrans.rotation = Quaternion.Slerp(mTrans.rotation, mMoveRot, mSpeed * Time.deltaTime);
	}
	
	// Update is called once per frame
	void Update()
	{
		DecelRot();
	}
}
