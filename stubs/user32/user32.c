/* Stand-in for Windows' user32 key-press call (keybd_event), which this machine has no desktop for.
 * It records each key event it gets, one line each ("keybd_event vk=0x10 down" or "up"), in the
 * file the USER32_STUB_LOG setting names, else on standard error. */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>

#define KEYEVENTF_KEYUP 0x0002

void keybd_event(uint8_t bVk, uint8_t bScan, uint32_t dwFlags, uintptr_t dwExtraInfo)
{
	const char *path = getenv("USER32_STUB_LOG");
	FILE *log = path ? fopen(path, "a") : stderr;
	if (!log)
		return;
	fprintf(log, "keybd_event vk=0x%02x %s\n", bVk, (dwFlags & KEYEVENTF_KEYUP) ? "up" : "down");
	if (log != stderr)
		fclose(log);
	else
		fflush(log);
}
