/*
 * Reports window minimize, maximize and restore commands through static events. wndProc acts as a
 * window procedure: it passes WM_SYSCOMMAND messages to onSysCommandEvent, which raises the event
 * matching wParam, and then forwards every message to the procedure saved in oldWndProcPtr.
 * OnDisable, when isrunning is set, puts oldWndProcPtr back with SetWindowLong and clears the
 * saved handles.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using System;


public class WindowMessages : MonoBehaviour
{
    public IntPtr interactionWindow;//add in editor

    [DllImport("user32.dll", CharSet = CharSet.Auto, ExactSpelling = true)]
    public static extern IntPtr GetForegroundWindow();

    private IntPtr hMainWindow;
    private IntPtr oldWndProcPtr;
    private IntPtr newWndProcPtr;

    private WndProcDelegate newWndProc;

    [DllImport("user32.dll")]
    private static extern System.IntPtr SetWindowLong(
        System.IntPtr hWnd,
        int nIndex,
        System.IntPtr dwNewLong);

    [DllImport("user32.dll")]
    static extern IntPtr CallWindowProc(
    IntPtr lpPrevWndFunc,
    IntPtr hWnd,
    uint Msg,
    IntPtr wParam,
    IntPtr lParam);

	public static event Action Minimize;
	public static event Action Maximize;
	public static event Action Restore;

    /// <summary>
    /// Win32 WM_SYSCOMMAND message and its SC_ command codes, compared against wParam.
    /// </summary>
    int WM_SYSCOMMAND = 0x112;
    int SC_MINIMIZE = 0xF020;
    int SC_MAXIMIZE = 0xF030;
    int SC_RESTORE = 0xf120; // on unity it's not used restore is for from minimize to full

    /// <summary>
    /// Set by Start; OnDisable touches the window procedure only while it is true.
    /// </summary>
    bool isrunning = false;

    void Start()
    {
        if (isrunning)
        {
            return;
        }
        isrunning = true;
    }

    /// <summary>
    /// Copies a structure into unmanaged memory from AllocHGlobal; the caller owns the block and
    /// must free it with Marshal.FreeHGlobal.
    /// </summary>
    static IntPtr StructToPtr(object obj)
    {
        var ptr = Marshal.AllocHGlobal(Marshal.SizeOf(obj));
        Marshal.StructureToPtr(obj, ptr, false);
        return ptr;
    }
		
	IntPtr wndProc(IntPtr hWnd, uint msg, IntPtr wParam, IntPtr lParam)
    {
        if (msg == WM_SYSCOMMAND)
        {
            //this is where one can define custom actions on windows states
            onSysCommandEvent(wParam, lParam);
        }
        // Forwarding every message keeps normal window handling, such as actually minimizing,
        // intact.
        return CallWindowProc
            (oldWndProcPtr, hWnd, msg, wParam, lParam);
    }

    void onSysCommandEvent(IntPtr wParam, IntPtr lParam)
    {
        if ((wParam.ToInt32() & 0xFFF0) == SC_MINIMIZE)
        {
			// Events with no subscribers are null, hence the checks.
			if (Minimize != null)
				Minimize();
        }
        else if ((wParam.ToInt32() & 0xFFF0) == SC_MAXIMIZE)
        {
			if (Maximize != null)
				Maximize();
        }
        else if ((wParam.ToInt32() & 0xFFF0) == SC_RESTORE)
        {
			if (Restore != null)
				Restore();
        }
        else
        {
        }
    }

    void OnDisable()
    {
        Debug.Log("Uninstall Hook");
        if (!isrunning)
        {
            return;
        }
        // Restores the saved window procedure.
        SetWindowLong(hMainWindow, -4, oldWndProcPtr); // GWL_WNDPROC is -4
        hMainWindow = IntPtr.Zero;
        oldWndProcPtr = IntPtr.Zero;
        newWndProcPtr = IntPtr.Zero;
        newWndProc = null;
        isrunning = false;
    }

}
