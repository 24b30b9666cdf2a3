/*
 * Stand-in for the parts of Windows' user32.dll and kernel32.dll that Win32Wrappers.Win32 calls.
 * Linux has no Windows DLLs: PostMessage and SendMessage hand the message to Mono's own window
 * queue (System.Windows.Forms.XplatUI), as they hand it to the window's queue on Windows, and
 * GetShortPathName answers the path itself, since Linux keeps no 8.3 names.
 * The mono executable exports its embedding API; this library does not link libmono itself.
 */
#include <stdint.h>
#include <string.h>
#include <mono/jit/jit.h>
#include <mono/metadata/assembly.h>
#include <mono/metadata/class.h>
#include <mono/metadata/object.h>

static MonoMethod *xplatui_method(const char *name)
{
	MonoImage *image = mono_image_loaded("System.Windows.Forms");
	MonoClass *klass;
	if (image == NULL)
		return NULL;
	klass = mono_class_from_name(image, "System.Windows.Forms", "XplatUI");
	if (klass == NULL)
		return NULL;
	return mono_class_get_method_from_name(klass, name, 4);
}

static MonoObject *xplatui_call(const char *name, intptr_t hwnd, int32_t msg, intptr_t wparam, intptr_t lparam)
{
	MonoObject *exc = NULL;
	MonoObject *result;
	void *args[4] = { &hwnd, &msg, &wparam, &lparam };
	MonoMethod *method = xplatui_method(name);
	if (method == NULL)
		return NULL;
	result = mono_runtime_invoke(method, NULL, args, &exc);
	return exc == NULL ? result : NULL;
}

int32_t PostMessage(intptr_t hwnd, int32_t msg, intptr_t wparam, intptr_t lparam)
{
	MonoObject *result = xplatui_call("PostMessage", hwnd, msg, wparam, lparam);
	return result != NULL && *(uint8_t *)mono_object_unbox(result);
}

intptr_t SendMessage(intptr_t hwnd, uint32_t msg, intptr_t wparam, intptr_t lparam)
{
	MonoObject *result = xplatui_call("SendMessage", hwnd, (int32_t)msg, wparam, lparam);
	return result != NULL ? *(intptr_t *)mono_object_unbox(result) : 0;
}

int32_t GetShortPathName(const char *longPath, char *shortPath, int32_t bufferLength)
{
	int32_t length = (int32_t)strlen(longPath);
	if (shortPath == NULL || bufferLength <= length)
		return length + 1;
	memcpy(shortPath, longPath, length + 1);
	return length;
}
