/*
 * Stand-in for Windows' user32.dll, built as libuser32.so beside the program where the OS is not
 * Windows (Mono loads it from the exe's folder). It has the two calls that the program makes:
 * RegisterWindowMessage and PostMessage. A posted message goes through the X server to Mono's
 * Windows Forms, which takes a ClientMessage of the atom _SWF_PostMessageAtom as a posted message.
 */
#include <stdint.h>
#include <string.h>
#include <X11/Xlib.h>

#define HWND_BROADCAST 0xffff

/* The same id for the same name in every process, in the range of registered messages */
unsigned int RegisterWindowMessage(const char *name)
{
	uint32_t hash = 2166136261u;
	for (; *name; name++)
		hash = (hash ^ (unsigned char)*name) * 16777619u;
	return 0xC000 + hash % 0x4000;
}

static int sendFailed;

static int OnSendError(Display *display, XErrorEvent *error)
{
	sendFailed = 1;
	return 0;
}

/* A broadcast reaches no other process here */
int PostMessage(uintptr_t hwnd, unsigned int msg, intptr_t wParam, intptr_t lParam)
{
	if (hwnd == 0 || hwnd == HWND_BROADCAST)
		return 0;
	Display *display = XOpenDisplay(NULL);
	if (display == NULL)
		return 0;
	XEvent event;
	memset(&event, 0, sizeof(event));
	event.xclient.type = ClientMessage;
	event.xclient.display = display;
	event.xclient.window = hwnd;
	event.xclient.message_type = XInternAtom(display, "_SWF_PostMessageAtom", False);
	event.xclient.format = 32;
	event.xclient.data.l[0] = hwnd;
	event.xclient.data.l[1] = msg;
	event.xclient.data.l[2] = wParam;
	event.xclient.data.l[3] = lParam;
	XErrorHandler previous = XSetErrorHandler(OnSendError);
	sendFailed = 0;
	Status sent = XSendEvent(display, hwnd, False, NoEventMask, &event);
	XSync(display, False);
	XSetErrorHandler(previous);
	int ok = sent != 0 && !sendFailed;
	XCloseDisplay(display);
	return ok;
}
