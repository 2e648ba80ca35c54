/*
 * Base for list cells: each cell drags the enclosing UIScrollView and, when selectable, reports
 * selection upward as an OnSelectedCell message.
 */
using UnityEngine;

public abstract class Cell : UIDragScrollView
{
	protected virtual void Awake()
	{
		var iScroll = MyTools.FindInParents<UIScrollView>(gameObject);
		if(iScroll != null){
			scrollView = iScroll;
		}
	}

	public void OnSelected()
	{
		if(IsSelectable())
		{
			SendMessageUpwards("OnSelectedCell", this, SendMessageOptions.DontRequireReceiver);
		}
	}

	protected virtual bool IsSelectable()
	{
		return true;
	}

	public virtual void Selected(bool selected)
	{}
} //Class: Cell
