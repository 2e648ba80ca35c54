/*
 * Manages UI windows that create, show and close views. Each Window registers itself by name in a
 * static dictionary on Awake, creates views from its Container under its own transform, and shows
 * or hides them with optional tweens. The window named "Dialog Window" also tracks its open views.
 * WindowView is the base for dialogs: Show hands the view its window, and the view's Close routes
 * back through Window.Close once per showing.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class Window : MonoBehaviour
{
    public string windowName;
    public Container container;
    private WindowView mView;
    private List<WindowView> mOpened = new List<WindowView>();

    // static members
    private static Dictionary<string, Window> windows = new Dictionary<string, Window>();

    public static Window GetInstance(string name)
    {
        return windows.ContainsKey(name) ? windows[name] : null;
    }
    // end of static members

    public WindowView current
    {
        get { return mView; }
    }

    public List<WindowView> opened
    {
        get { return mOpened; }
    }

    void Awake()
    {
        if (windowName != null)
        {
            // A later window with the same name replaces the earlier entry.
            windows[windowName] = this;
        }
    }

    public T Create<T>(string name) where T : WindowView
    {
        T view = container.Create<T>(name);
        if (view != null)
        {
            // Assigning parent keeps the world scale, so localScale is set back to one after
            // reparenting.
            view.transform.parent = transform;
            view.transform.localScale = Vector3.one;
        }
        return view;
    }

    public T Create<T>(string name, Vector3 position) where T : WindowView
    {
        T view = Create<T>(name);
        if (view != null)
        {
            view.transform.position = position;
        }
        return view;
    }

    public void Show(WindowView view, bool tween = true)
    {
        if (view != null)
        {
            // SetWindow also clears the view's close flag, so a re-shown view can close again.
            view.SetWindow(this);
            TweenActiveAnimation activeAnim = view.GetComponent<TweenActiveAnimation>();
            if (activeAnim != null)
            {
                Utils.UIActive(view.gameObject, true, true);
            }
            else
            {
                view.gameObject.SetActive(true);
            }

            if (tween)
            {
                Tweener tweener = view.GetComponent<Tweener>();
                if (tweener != null)
                {
                    tweener.PlayForward();
                }
            }

            if (windowName == "Dialog Window")
            {
                mOpened.Add(view);
            }
            
        }
    }

    public void Close(WindowView view, bool tween = true)
    {
        TweenActiveAnimation activeAnim = view.GetComponent<TweenActiveAnimation>();
        if (activeAnim != null)
        {
            Utils.UIActive(view.gameObject, false, true);
        }
        else if (tween)
        {
            // A tweened close plays the tween backward, waits for it, then calls Close again
            // without a tween to return the view to the container.
            StartCoroutine(CloseRoutine(view));
        }
        else
        {
            if (mView != view)
            {
                mView = null;
            }
            container.Remove(view.transform);
        }

        if (windowName == "Dialog Window")
        {
            // List.Remove does nothing for a view not in the list, so the repeat call from
            // CloseRoutine is ignored.
            mOpened.Remove(view);
        }
    }

    private IEnumerator CloseRoutine(WindowView view)
    {
        if (view != null)
        {
            Tweener tweener = view.GetComponent<Tweener>();
            if (tweener != null)
            {
                tweener.PlayBackward();
                yield return StartCoroutine(tweener.WaitForComplete());
            }
            Close(view, false);
        }
    }
}

public class WindowView : MonoBehaviour
{
    public UISprite dim;
    private Window mWindow;
    private bool close;

    public Window window
    {
        get { return mWindow; }
    }

    public void SetWindow(Window window)
    {
        this.mWindow = window;
        close = false;
    }

    public void Close()
    {
        // Without a window, which Window.Show sets, Close does nothing; repeated calls before the
        // next Show are ignored.
        if (mWindow != null && !close)
        {
            close = true;
            mWindow.Close(this);
        }
    }

}
