/*
 * Scrolls a set of layers horizontally from single-finger drags, and each layer moves by its own
 * fraction of the finger travel to give depth. Moves are clamped against the reference transform's
 * hard bounds. After a quick release the remaining speed keeps the layers moving and decays each
 * frame, and once at rest a position outside the normal bounds is eased back. Trigger colliders
 * are tested against the camera frustum after each move to play or stop them, and CenterTo scrolls
 * a chosen transform to the screen centre.
 */
using UnityEngine;
using DG.Tweening;

public class ZParallax : MonoBehaviour
{
	public TouchController touch;

	public Camera cam;

	public ParallaxLayer[] layers;

	/// <summary>
	/// 速度
	/// </summary>
	public float speed = 1f;

	/// <summary>
	/// Amount taken off the fling speed every frame; half of it is the speed at or below which a
	/// fling stops.
	/// </summary>
	public float damping = 80.0f;

	/// <summary>
	/// 是否启用松手后的运动动量
	/// </summary>
	public bool momentum = true;

	// The getBeginMouse coordinate where we began to drag the map
	private Vector2 beginMouse = Vector2.zero;

	// The getBeginMouse coordinate where we released the mouse and end dragging the map
	private Vector2 endMouse = Vector2.zero;

	// True if we're dragging the map right now, false otherwise
	private bool drag = false;

	private float beginTime;
	private float endTime;

	private Plane[] planes;

	public ParallaxRange range;

	private bool registed;

	/// <summary>
	/// Fling velocity in world units per second; zeroed when a hard bound is hit.
	/// </summary>
	private Vector2 V = Vector2.zero;

	/// <summary>
	/// 屏幕中心在此dpi下的理想距离, 用来矫正在其他机器上的速度
	/// </summary>
	private float dpi = 129; 
	private float factor = 1;

	void Awake()
	{
		// Squared dpi ratio relative to the 129 baseline: on a 258 dpi screen the factor is 0.5² =
		// 0.25, so the same finger travel moves the scene a quarter as far. An unknown dpi (0) gives 1.
		factor = Screen.dpi > 0 ? dpi / Screen.dpi : 1;
		factor *= factor;
		for (int i = 0; i < layers.Length; ++i)
		{
			var layer = layers[i];
			// The reference layer's speed is copied into range so that bounds checks can turn a
			// move of the reference into a move of all layers; with no matching layer it stays 0.
			if(layer.tran == range.reff)
			{
				range.moveSpeed = layer.moveSpeed;
			}
		}

		// Frustum planes are taken once here, so trigger visibility is tested against the camera
		// as it stood in Awake.
		if (cam != null)
			planes = GeometryUtility.CalculateFrustumPlanes(cam);
	}

	void Start() {
		RegisterTouch();
	}
	

    void OnDisable()
    {
        drag = false;
        beginMouse = Vector2.zero;
        endMouse = Vector2.zero;
    }
    

    void OnDestroy()
    {
        UnregisterTouch();
    }

	public void RegisterTouch()
	{
		// registed keeps the handlers from being added twice or removed when they were never
		// added.
		if(touch != null && !registed)
		{
			registed = true;
			touch.OnSingleTouchMoved += OnSingleTouchMoved;
			touch.OnSingleTouchBegan += OnSingleTouchBegan;
			touch.OnSingleTouchEnd += OnSingleTouchEnd;
		}
	}
	
	public void UnregisterTouch()
	{
		if(touch != null && registed)
		{
			registed = false;
			touch.OnSingleTouchMoved -= OnSingleTouchMoved;
			touch.OnSingleTouchBegan -= OnSingleTouchBegan;
			touch.OnSingleTouchEnd -= OnSingleTouchEnd;
		}
	}

	public void OnSingleTouchBegan(Vector2 vec)
	{
		if(!enabled)
			return;
		
		beginMouse = vec;
		beginTime = Time.time;
	}

	public void OnSingleTouchEnd(Vector2 vec)
	{
		if(!enabled)
			return;

		drag = false;
		endMouse = vec;
		endTime = Time.time;
		// Release velocity is the world-space displacement from touch start to release divided by
		// the gesture's duration.
		V = CalculateMove(beginMouse, endMouse);
		// Restarts the easing clock that Clamp reads.
		lerpTime = Time.time;
	}

	public void OnSingleTouchMoved(Vector2 vec, float xDir, float yDir)
	{
		if(!enabled)
		{
			return;
		}
		
		drag = true;

		// Only horizontal motion is used; the vertical drag component is ignored.
		Vector3 move = new Vector3(xDir * factor, 0f, 0f);

		Move(move);
	}

	private void Move(Vector3 move)
	{
		// If the reference would pass maxX, the move is shrunk so that it lands exactly on maxX,
		// and the fling speed is dropped. Example: reference at 9, maxX 10, moveSpeed 0.5, speed 1
		// and move.x 4 predict 11, so move.x becomes (10 - 9) / 0.5 = 2 and the reference ends at
		// 10.
		if(range.reff.localPosition.x + range.moveSpeed * move.x * speed >= range.maxX)
		{
			move.x = (range.maxX - range.reff.localPosition.x) / (range.moveSpeed * speed);
			V = Vector2.zero;
		}
		if(range.reff.localPosition.x + range.moveSpeed * move.x * speed <= range.minX)
		{
			move.x = (range.minX - range.reff.localPosition.x) / (range.moveSpeed * speed);
			V = Vector2.zero;
		}
        
		for(int i = 0; i < layers.Length; ++i)
		{
			ParallaxLayer layer = layers[i];
			if(layer.tran != null)
			{
				layer.tran.localPosition += move * layer.moveSpeed * speed;
				if (planes != null && layer.triggers != null && layer.triggers.Length > 0)
				{
					for (int j = 0; j < layer.triggers.Length; ++j)
					{
						BoxCollider bc = layer.triggers[j].co;
						if (GeometryUtility.TestPlanesAABB(planes, bc.bounds))
						{
							layer.triggers[j].Play();
						}
						else
						{
							layer.triggers[j].Stop();
						}
					}
				}
			}
		}
	}
	private float lerpTime;

	private void Clamp(float x)
	{

        // Offset the reference still needs to reach x; each layer gets it scaled by its speed
        // relative to the reference.
        var cmove = new Vector3(x - range.reff.localPosition.x, 0, 0);
		for (int i = 0; i < layers.Length; ++i)
		{
			ParallaxLayer layer = layers[i];
            float scale = layer.moveSpeed / range.moveSpeed;
            
            Transform tran = layer.tran;
            Vector3 tmove = cmove * scale + tran.localPosition;
            // The blend factor is the time since lerpTime, so the ease starts at 0 and reaches the
            // target once a second has passed.
            tran.localPosition = Vector3.Lerp(tran.localPosition, tmove, Time.time - lerpTime);
		}
	}

	void Update()
	{
		if(!drag)
		{
			// A fling happens only for gestures shorter than 0.3 s whose speed exceeds half the
			// damping. Example: V.x 200 with damping 80 moves for two frames, with V.x falling to
			// 120 and then 40; at 40 the test fails and V is zeroed.
			if (momentum && (endTime - beginTime) < 0.3f && Mathf.Abs(V.x) > damping * 0.5f)
			{
				// Dividing by speed cancels the speed multiplier inside Move, so fling distance
				// does not depend on speed.
				Move(V * Time.deltaTime / speed);
				if (V.x > 0)
				{
					V.x -= damping;
					if (V.x < 0) V.x = 0;
				}
				else
				{
					V.x += damping;
					if (V.x > 0) V.x = 0;
				}

                lerpTime = Time.time;

			}
			else
			{
				V = Vector2.zero;
			}

			// Easing back toward the normal bounds waits until the fling has stopped.
			if(V == Vector2.zero)
			{
				if(range.reff.localPosition.x >= range.normalMaxX)
				{
					Clamp(range.normalMaxX);
				}
				if(range.reff.localPosition.x <= range.normalMinX)
				{
					Clamp(range.normalMinX);
				}
			}
		}
		
	}

	public void CenterTo(Transform center)
	{
		ParallaxLayer layer = GetLayerByTransform(center);

		if(layer != null)
		{
			Plane plane = new Plane(new Vector3(0, 0, 1), center.position);
			// Ray through the screen centre, hit against the z-plane that passes through the
			// target.
			Ray ray = cam.ScreenPointToRay(new Vector3(Screen.width / 2.0f, Screen.height / 2.0f, 0f));
			float distance;
			if (plane.Raycast(ray, out distance))
			{
				Vector3 clickPos = ray.GetPoint(distance);
				Vector3 center_vt3 = center.position;

				Vector3 distance_vt3 = clickPos - center_vt3; 
				distance_vt3 = transform.InverseTransformVector(distance_vt3);
				// Divided by the target layer's speed so that this layer, not the reference, moves
				// by the full offset; it is then clamped to the normal bounds rather than the hard
				// ones.
				distance_vt3 = new Vector3(distance_vt3.x / (layer.moveSpeed * speed), 0, 0);
				
				if(range.reff.localPosition.x + range.moveSpeed * distance_vt3.x * speed >= range.normalMaxX)
				{
					distance_vt3.x = (range.normalMaxX - range.reff.localPosition.x) / (range.moveSpeed * speed);
				}
				if(range.reff.localPosition.x + range.moveSpeed * distance_vt3.x * speed <= range.normalMinX)
				{
					distance_vt3.x = (range.normalMinX - range.reff.localPosition.x) / (range.moveSpeed * speed);
				}
                
				Move(distance_vt3);
			}
			else
			{
				Debug.LogError("计算不出屏幕中心点对应的世界坐标！");
			}
		}
	}
	
	private ParallaxLayer GetLayerByTransform(Transform tran)
	{
		// Walks up from tran so that a child of a layer resolves to that layer.
		for(Transform t = tran; t != null; t = t.parent)
		{
			for(int i = 0; i < layers.Length; ++i)
			{
				if(layers[i].tran == t)
				{
					return layers[i];
				}
			}
		}
		return null;
	}

	/// <summary>
	/// 获取mousePos的世界坐标
	/// </summary>
	/// <returns>The getBeginMouse position.</returns>
	private Vector3 GetWorldPos(Vector2 mousePos, Transform refGo)
	{
			Vector3 _cameraPos = Vector3.zero;
			if (refGo != null)
			{
				// The reference's screen depth lets a 2D touch point be unprojected at that
				// object's distance from the camera; with no reference the zero vector is
				// returned.
				_cameraPos = cam.WorldToScreenPoint(refGo.position);

				Vector3 mouseWithCameraZ = new Vector3(mousePos.x, mousePos.y, _cameraPos.z);
				return cam.ScreenToWorldPoint(mouseWithCameraZ);
			}

			return _cameraPos;
	}
	
	/// <summary>
	/// 计算出移动的向量
	/// </summary>
	/// <returns>The move.</returns>
	/// <param name="begin">Begin.</param>
	/// <param name="end">End.</param>
	private Vector2 CalculateMove(Vector2 begin, Vector2 end)
	{
		ParallaxLayer layer = null;
		for(int i = 0; i < layers.Length; ++i)
		{
			// The first layer with a nonzero speed and a transform sets the depth, using its first
			// child when it has one.
			if(layers[i].moveSpeed != 0 && layers[i].tran != null)
			{
				layer = layers[i];
				break;
			}
		}
		
		if(layer != null)
		{
			Transform refGo;
			if (layer.tran.childCount > 0)
			{
				refGo = layer.tran.GetChild(0);
			}
			else
			{
				refGo = layer.tran;
			}
			Vector3 beginPos = GetWorldPos(begin, refGo);
			Vector3 endPos = GetWorldPos(end, refGo);
			
			Vector2 move = endPos - beginPos;
			move.y = 0;
			float dis = endTime - beginTime;
            return move / dis;
		}
		return Vector2.zero;
	}
	
	[System.Serializable]
	public class ParallaxLayer
	{
		public Transform tran;
        public ZParallaxTrigger[] triggers;
		/// <summary>
		/// 与目标图层之间的速度关系, 是小于1的倍数
		/// </summary>
		[Range(0, 1)]
		public float moveSpeed;
	}

	[System.Serializable]
	public class ParallaxRange
	{
		/// <summary>
		/// 位置参考
		/// </summary>
		public Transform reff;

        /// <summary>
        /// 背景图最右端
        /// </summary>
        public float maxX;
        /// <summary>
        /// 剧情部分的最右端
        /// </summary>
        public float normalMaxX;

        /// <summary>
        /// 背景图最左端
        /// </summary>
        public float minX;
        /// <summary>
        /// 剧情部分的最左端, 小于0
        /// </summary>
        public float normalMinX;

        [HideInInspector]
        public float moveSpeed;
	}
}
