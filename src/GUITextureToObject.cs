/*
 * Positions and sizes a GUITexture relative to a screen corner or edge, recalculated at Start if a
 * texture is set and on every LateUpdate while onInvalidate is set. Awake picks the first camera
 * whose culling mask includes this object's layer, falling back to the main camera. Invalidate
 * runs InvalidateScale, which turns the scale times the parent scale into a pixel inset, and
 * InvalidatePosition, which offsets the stored position from a viewport anchor in world space and
 * writes the result back as a viewport point.
 */
using UnityEngine;

[ExecuteInEditMode ()]
public class GUITextureToObject : MonoBehaviour
{
	public enum BasePosition
	{
		CENTER= 0,
		TOP_LEFT,
		TOP_RIGHT,
		CENTER_LEFT,
		CENTER_RIGHT,
		BOTTOM_RIGHT,
		BOTTOM_LEFT,
	};
	public enum AnchorV
	{
		TOP = 0,
		CENTER,
		BOTTOM,
	};
	public enum AnchorH
	{
		LEFT = 0,
		MIDDLE,
		RIGHT,
	};
	
	private Camera mcamera;
	private Transform thisTransform;
	private Transform parentTransform;
	private GUITexture texture;

	public BasePosition basePosition;
	public AnchorH anchorH;
	
	public bool onInvalidate;
	
	public AnchorV anchorV= AnchorV.BOTTOM;

	public bool onPosition= true;
	public bool onScale= true;

	public Vector3 position= Vector3.zero;
	public float scale= 1.0f;
	
	void Awake ()
	{
		foreach(Camera camera in Camera.allCameras)
		{
			// Bit test on the layer: for layer 8 the mask must contain bit value 256.
			if((camera.cullingMask & (1 << gameObject.layer)) > 0)
			{
				mcamera= camera;
				break;
			}
		}
		
		if(mcamera == null)
		{
			mcamera= Camera.main;
		}
		thisTransform= this.transform;
		texture = gameObject.GetComponent<GUITexture>();
		parentTransform= transform.parent;
	}
	
	void Start ()
	{
		if(texture.texture != null)
		{
			Invalidate();
		}
    }

    void LateUpdate ()
	{
		if ((onInvalidate == true) && (texture.texture != null))
		{
			Invalidate();
		}
    }
    void SetInvalidate(bool onInvalidate)
    {
        this.onInvalidate = onInvalidate;
    }
	void Invalidate ()
	{
		if(texture != null && texture.texture != null)
		{
			
			if(onScale == true)
			{
				InvalidateScale();
			}
			
			if(onPosition == true)
			{
				InvalidatePosition();
			}
		}
	}
	
	void InvalidateScale ()
	{
		// The parent's local scale multiplies the uniform scale per axis; scale 1.0 under a parent
		// of 2 by 0.5 gives 2 by 0.5.
		Vector2 scale= new Vector2(this.scale, this.scale);
		if(parentTransform != null)
		{
			scale.x= scale.x * parentTransform.localScale.x;
			scale.y= scale.y * parentTransform.localScale.y;
		}
		Resize(scale);
	}
    void SetTexturePosition(Vector3 pos)
    {
        position.x = pos.x;
        position.y = pos.y;
        position.z = pos.z;
        Invalidate();
    }
    public void TranslatePositionZ(float z)
    {
        position.z += z;
        Invalidate();
    }
	void InvalidatePosition ()
	{

		// Works on a copy so the stored position field is not changed.
		Vector3 position = new Vector3(this.position.x, this.position.y, this.position.z);
		Vector3 anchorScale= new Vector3(1.0f, 1.0f, 1.0f);
		// base position
		if(parentTransform != null)
		{
			anchorScale.x= anchorScale.x * parentTransform.localScale.x;
			anchorScale.y= anchorScale.y * parentTransform.localScale.y;
		}

		// CENTER matches no branch, so its anchor stays at the world origin.
		Vector3 anchor= Vector3.zero;
		if(basePosition == BasePosition.TOP_LEFT)
		{
			anchor= mcamera.ViewportToWorldPoint(new Vector3(0.0f, 1.0f, 0.0f));
		}
		else if(basePosition == BasePosition.TOP_RIGHT)
		{
			anchor= mcamera.ViewportToWorldPoint(new Vector3(1.0f, 1.0f, 0.0f));
		}
		else if(basePosition == BasePosition.CENTER_LEFT)
		{
			anchor= mcamera.ViewportToWorldPoint(new Vector3(0.0f, 0.5f, 0.0f));
		}
		else if(basePosition == BasePosition.CENTER_RIGHT)
		{
			anchor= mcamera.ViewportToWorldPoint(new Vector3(1.0f, 0.5f, 0.0f));
		}
		else if(basePosition == BasePosition.BOTTOM_RIGHT)
		{
			anchor= mcamera.ViewportToWorldPoint(new Vector3(1.0f, 0.0f, 0.0f));
		}
		else if(basePosition == BasePosition.BOTTOM_LEFT)
		{
			anchor= mcamera.ViewportToWorldPoint(new Vector3(0.0f, 0.0f, 0.0f));
		}
		// The anchor's depth is dropped, so only the stored and parent z reach the result.
		anchor.z= 0.0f;

		// apply
		position.x= position.x * anchorScale.x;
		position.y= position.y * anchorScale.y;

		// anchor
		position= position + anchor;
		if(parentTransform != null)
		{
			position= position + parentTransform.position;
		}
		
		// set
		thisTransform.position= mcamera.WorldToViewportPoint(position);
	}
	
	void Resize (Vector2 scale)
	{
		// Sizes are relative to a 640-pixel-high screen: a 128-pixel texture on a 1280-high screen
		// at scale 1 gets 256 pixels.
		float screenScale= (float)(Screen.height) / 640.0f;
		int width, height;
		if(( texture != null ) && ( texture.texture != null ))
		{
			width= (int)(((float)(texture.texture.width)) * screenScale * scale.x);
			height= (int)(((float)(texture.texture.height)) * screenScale * scale.y);
		}
		else
		{
			width= 0;
			height= 0;
		}

		int x = 0;
		if(anchorH == AnchorH.RIGHT)
		{
			// The inset offset puts the chosen edge on the position: RIGHT places the right edge
			// there, MIDDLE centers the rect, LEFT adds nothing.
			x = - width;
		}
		else if(anchorH == AnchorH.MIDDLE)
		{
			x = - width/2;
		}
		
		int y = 0;
		if(anchorV == AnchorV.TOP)
		{
			// TOP shifts down by the full height so the top edge sits on the point; BOTTOM, the
			// default, leaves y at zero.
			y = -height;
		}
		else if(anchorV == AnchorV.CENTER)
		{
			y = -height/2;
		}
		

		gameObject.GetComponent<GUITexture>().pixelInset = new Rect(x, y, width, height);
	}
	
	void SetScale (float scale)
	{
		this.scale= scale;
		InvalidateScale();
	}
}
