/*
 * Stand-in for the Windows user32.dll calls the program makes (Program, FrmBase, BaseTestMain):
 * FindWindow, ShowWindow, SetWindowPos, SetForegroundWindow, SendMessage. Under Mono, WinForms
 * windows are X11 windows that carry their title in _NET_WM_NAME / WM_NAME, so a window handle here
 * is an X11 window id. libX11 is loaded at run time; without a display every call does nothing and
 * FindWindow finds nothing. Built beside the program as libuser32.so.
 */
#include <dlfcn.h>
#include <stdlib.h>
#include <string.h>

typedef struct _XDisplay Display;
typedef unsigned long Window;
typedef unsigned long Atom;
typedef struct { int type; Display *display; unsigned long resourceid, serial;
                 unsigned char error_code, request_code, minor_code; } XErrorEvent;
typedef int (*XErrorHandler)(Display *, XErrorEvent *);

static struct {
    Display *(*OpenDisplay)(const char *);
    Window (*DefaultRootWindow)(Display *);
    int (*QueryTree)(Display *, Window, Window *, Window *, Window **, unsigned int *);
    int (*FetchName)(Display *, Window, char **);
    Atom (*InternAtom)(Display *, const char *, int);
    int (*GetWindowProperty)(Display *, Window, Atom, long, long, int, Atom, Atom *, int *,
                             unsigned long *, unsigned long *, unsigned char **);
    int (*Free)(void *);
    int (*MapRaised)(Display *, Window);
    int (*UnmapWindow)(Display *, Window);
    int (*IconifyWindow)(Display *, Window, int);
    int (*RaiseWindow)(Display *, Window);
    int (*LowerWindow)(Display *, Window);
    int (*MoveWindow)(Display *, Window, int, int);
    int (*ResizeWindow)(Display *, Window, unsigned int, unsigned int);
    int (*SetInputFocus)(Display *, Window, int, unsigned long);
    int (*DisplayWidth)(Display *, int);
    int (*DisplayHeight)(Display *, int);
    int (*DefaultScreen)(Display *);
    int (*Sync)(Display *, int);
    XErrorHandler (*SetErrorHandler)(XErrorHandler);
} x;

static Display *display;

static Display *open_display(void)
{
    if (display) return display;
    void *lib = dlopen("libX11.so.6", RTLD_NOW | RTLD_GLOBAL);
    if (!lib) return NULL;
#define SYM(name) *(void **)&x.name = dlsym(lib, "X" #name)
    SYM(OpenDisplay); SYM(DefaultRootWindow); SYM(QueryTree); SYM(FetchName); SYM(InternAtom);
    SYM(GetWindowProperty); SYM(Free); SYM(MapRaised); SYM(UnmapWindow); SYM(IconifyWindow);
    SYM(RaiseWindow); SYM(LowerWindow); SYM(MoveWindow); SYM(ResizeWindow); SYM(SetInputFocus);
    SYM(DisplayWidth); SYM(DisplayHeight); SYM(DefaultScreen); SYM(Sync); SYM(SetErrorHandler);
#undef SYM
    display = x.OpenDisplay(NULL);
    return display;
}

/* A handle that is no (longer a) window must not end the process: errors are ignored while a
   call runs, and the handler the program had is put back after. */
static int ignore_error(Display *d, XErrorEvent *e) { (void)d; (void)e; return 0; }
static XErrorHandler saved;
static Display *begin(void)
{
    Display *d = open_display();
    if (d) saved = x.SetErrorHandler(ignore_error);
    return d;
}
static void end(Display *d)
{
    x.Sync(d, 0);
    x.SetErrorHandler(saved);
}

static int title_is(Display *d, Window w, const char *title)
{
    Atom type; int format; unsigned long count, after; unsigned char *value = NULL; int same = 0;
    if (x.GetWindowProperty(d, w, x.InternAtom(d, "_NET_WM_NAME", 0), 0, 1024, 0,
                            x.InternAtom(d, "UTF8_STRING", 0), &type, &format, &count, &after,
                            &value) == 0 && value) {
        same = strcmp((char *)value, title) == 0;
        x.Free(value);
        if (count) return same;
    }
    char *name = NULL;
    if (x.FetchName(d, w, &name) && name) {
        same = strcmp(name, title) == 0;
        x.Free(name);
    }
    return same;
}

/* Top-level windows only, as on Windows: the children of the root, and one level below them for a
   window manager's frames (a form's controls lie deeper, under its client window). */
static Window find(Display *d, Window w, const char *title, int depth)
{
    if (depth > 0 && title_is(d, w, title)) return w;
    if (depth == 2) return 0;
    Window root, parent, *children = NULL, found = 0;
    unsigned int n = 0;
    if (!x.QueryTree(d, w, &root, &parent, &children, &n)) return 0;
    for (unsigned int i = 0; i < n && !found; i++) found = find(d, children[i], title, depth + 1);
    if (children) x.Free(children);
    return found;
}

/* lpClassName: WinForms window classes have no X11 counterpart; only the title is matched. */
int FindWindow(const char *lpClassName, const char *lpWindowName)
{
    (void)lpClassName;
    if (!lpWindowName) return 0;
    Display *d = begin();
    if (!d) return 0;
    Window w = find(d, x.DefaultRootWindow(d), lpWindowName, 0);
    end(d);
    return (int)w;
}

enum { SW_HIDE = 0, SW_MAXIMIZE = 3, SW_MINIMIZE = 6 };

int ShowWindow(long hWnd, int nCmdShow)
{
    Display *d = hWnd ? begin() : NULL;
    if (!d) return 0;
    if (nCmdShow == SW_HIDE) {
        x.UnmapWindow(d, hWnd);
    } else if (nCmdShow == SW_MINIMIZE) {
        x.IconifyWindow(d, hWnd, x.DefaultScreen(d));
    } else {
        x.MapRaised(d, hWnd);
        if (nCmdShow == SW_MAXIMIZE) {
            int s = x.DefaultScreen(d);
            x.MoveWindow(d, hWnd, 0, 0);
            x.ResizeWindow(d, hWnd, x.DisplayWidth(d, s), x.DisplayHeight(d, s));
        }
    }
    end(d);
    return 1;
}

enum { SWP_NOSIZE = 0x1, SWP_NOMOVE = 0x2, SWP_NOZORDER = 0x4, HWND_BOTTOM = 1 };

int SetWindowPos(long hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, int uFlags)
{
    Display *d = hWnd ? begin() : NULL;
    if (!d) return 0;
    if (!(uFlags & SWP_NOMOVE)) x.MoveWindow(d, hWnd, X, Y);
    if (!(uFlags & SWP_NOSIZE) && cx > 0 && cy > 0) x.ResizeWindow(d, hWnd, cx, cy);
    if (!(uFlags & SWP_NOZORDER)) {
        if (hWndInsertAfter == HWND_BOTTOM) x.LowerWindow(d, hWnd);
        else x.RaiseWindow(d, hWnd);
    }
    end(d);
    return 1;
}

int SetForegroundWindow(long hWnd)
{
    Display *d = hWnd ? begin() : NULL;
    if (!d) return 0;
    x.MapRaised(d, hWnd);
    x.SetInputFocus(d, hWnd, 2 /* RevertToParent */, 0 /* CurrentTime */);
    end(d);
    return 1;
}

enum { WM_SYSCOMMAND = 0x0112, SC_MINIMIZE = 0xF020, SC_RESTORE = 0xF120 };

int SendMessage(long hWnd, int Msg, int wParam, int lParam)
{
    (void)lParam;
    if (Msg != WM_SYSCOMMAND) return 0;
    if (wParam == SC_RESTORE) ShowWindow(hWnd, 9 /* SW_RESTORE */);
    else if (wParam == SC_MINIMIZE) ShowWindow(hWnd, SW_MINIMIZE);
    return 0;
}
