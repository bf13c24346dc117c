/*
 * Stand-in for the members of Windows' user32.dll, kernel32.dll and hid.dll that the program
 * calls (src/App.config maps those DLLs to libwin32.so).
 *
 * Touch panel (kernel32): CreateFile accepts any path (UTF-8) and returns a small handle; each
 * WriteFile appends one line to $MMC_STATE/packets.log: "<path><TAB><2 upper-case hex digits
 * per byte>\n" (64 bytes -> 128 digits) and reports every byte written; CloseHandle frees it.
 *
 * Raw input (user32): Linux never posts WM_INPUT, so a test delivers it as the host would:
 *   - it builds a RAWINPUT in unmanaged memory with the layout of winuser.h for the process's
 *     pointer size (64-bit: RAWINPUTHEADER 24 bytes = dwType@0, dwSize@4, hDevice@8, wParam@16;
 *     the data at 24: RAWMOUSE usFlags@0, usButtonFlags@4, usButtonData@6, ulRawButtons@8,
 *     lLastX@12, lLastY@16, ulExtraInformation@20; RAWKEYBOARD MakeCode@0, Flags@2, Reserved@4,
 *     VKey@6, Message@8, ExtraInformation@12; RAWHID dwSizeHid@0, dwCount@4, reports@8);
 *   - hDevice points to the device name as a NUL-terminated UTF-8 string (what
 *     GetRawInputDeviceInfo(RIDI_DEVICENAME) answers), or is NULL for no device;
 *   - it sends WM_INPUT (0x00FF) with lParam = the RAWINPUT's address as the HRAWINPUT.
 * GetRawInputData copies from that address; the size comes from dwType (dwSize is not read):
 * header + RAWMOUSE, header + RAWKEYBOARD, or header + 8 + dwSizeHid * dwCount.
 */
#include <stddef.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "regstore.h"

typedef struct { uint32_t Data1; uint16_t Data2, Data3; uint8_t Data4[8]; } GUID;

typedef struct { uint16_t usUsagePage, usUsage; uint32_t dwFlags; void *hwndTarget; } RAWINPUTDEVICE;

typedef struct { uint32_t dwType, dwSize; void *hDevice; uintptr_t wParam; } RAWINPUTHEADER;

typedef struct {
    uint16_t usFlags;
    uint16_t usButtonFlags, usButtonData;   /* aligned at 4, as the union with ulButtons */
    uint32_t ulRawButtons;
    int32_t lLastX, lLastY;
    uint32_t ulExtraInformation;
} RAWMOUSE;

typedef struct { uint16_t MakeCode, Flags, Reserved, VKey; uint32_t Message, ExtraInformation; } RAWKEYBOARD;

typedef struct { uint32_t dwSizeHid, dwCount; uint8_t bRawData[1]; } RAWHID;

typedef struct {
    RAWINPUTHEADER header;
    union { RAWMOUSE mouse; RAWKEYBOARD keyboard; RAWHID hid; } data;
} RAWINPUT;

#define RIM_TYPEMOUSE 0
#define RIM_TYPEKEYBOARD 1
#define RIM_TYPEHID 2
#define RID_INPUT 0x10000003
#define RID_HEADER 0x10000005
#define RIDI_DEVICENAME 0x20000007
#define RIDEV_INPUTSINK 0x00000100
#define DBT_DEVTYP_DEVICEINTERFACE 5

/* ---- hid.dll ---- */

/* The HID device interface class {4D1E55B2-F16F-11CF-88CB-001111000030}. */
void HidD_GetHidGuid(GUID *guid)
{
    static const GUID hid = { 0x4D1E55B2, 0xF16F, 0x11CF, { 0x88, 0xCB, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };
    *guid = hid;
}

/* ---- user32.dll ---- */

/* Accepts a device-interface filter for a window; no device change is ever reported here. */
void *RegisterDeviceNotification(void *hRecipient, const uint32_t *filter, int flags)
{
    static uintptr_t last;
    (void)flags;
    if (!hRecipient || !filter || filter[0] < 3 * sizeof(uint32_t) || filter[1] != DBT_DEVTYP_DEVICEINTERFACE)
        return NULL;
    return (void *)++last;
}

/* Under Mono another process's main window handle is always zero, and Windows answers FALSE
 * for a handle that names no window. */
int IsIconic(void *hWnd) { (void)hWnd; return 0; }
int ShowWindowAsync(void *hWnd, int nCmdShow) { (void)hWnd; (void)nCmdShow; return 0; }
int SetForegroundWindow(void *hWnd) { (void)hWnd; return 0; }

/* Checks the registrations as Windows does; input arrives only through the test's WM_INPUT. */
int RegisterRawInputDevices(const RAWINPUTDEVICE *devices, unsigned int count, unsigned int cbSize)
{
    if (!devices || !count || cbSize != sizeof(RAWINPUTDEVICE))
        return 0;
    for (unsigned int i = 0; i < count; i++)
        if ((devices[i].dwFlags & RIDEV_INPUTSINK) && !devices[i].hwndTarget)
            return 0;
    return 1;
}

static unsigned int rawinput_size(const RAWINPUT *ri)
{
    switch (ri->header.dwType) {
    case RIM_TYPEMOUSE: return offsetof(RAWINPUT, data) + sizeof(RAWMOUSE);
    case RIM_TYPEKEYBOARD: return offsetof(RAWINPUT, data) + sizeof(RAWKEYBOARD);
    case RIM_TYPEHID: return offsetof(RAWINPUT, data.hid.bRawData) + ri->data.hid.dwSizeHid * ri->data.hid.dwCount;
    }
    return 0;
}

/* hRawInput is the address of the test's RAWINPUT. Returns the bytes copied, 0 after a size
 * query (pData NULL), (UINT)-1 on an error. */
unsigned int GetRawInputData(const RAWINPUT *hRawInput, unsigned int uiCommand, void *pData,
                             unsigned int *pcbSize, unsigned int cbSizeHeader)
{
    unsigned int size = 0;
    if (!hRawInput || !pcbSize || cbSizeHeader != sizeof(RAWINPUTHEADER))
        return (unsigned int)-1;
    if (uiCommand == RID_HEADER)
        size = sizeof(RAWINPUTHEADER);
    else if (uiCommand == RID_INPUT)
        size = rawinput_size(hRawInput);
    if (!size)
        return (unsigned int)-1;
    if (!pData) {
        *pcbSize = size;
        return 0;
    }
    if (*pcbSize < size)
        return (unsigned int)-1;
    memcpy(pData, hRawInput, size);
    return size;
}

/* hDevice is the device name (UTF-8, NUL-terminated); sizes count characters with the NUL. */
unsigned int GetRawInputDeviceInfo(const char *hDevice, unsigned int uiCommand, void *pData, unsigned int *pcbSize)
{
    unsigned int size;
    if (!hDevice || !pcbSize || uiCommand != RIDI_DEVICENAME)
        return (unsigned int)-1;
    size = strlen(hDevice) + 1;
    if (!pData) {
        *pcbSize = size;
        return 0;
    }
    if (*pcbSize < size) {
        *pcbSize = size;
        return (unsigned int)-1;
    }
    memcpy(pData, hDevice, size);
    return size;
}

/* ---- kernel32.dll ---- */

#define MAX_HANDLES 64
static char *open_paths[MAX_HANDLES];   /* handle n is open_paths[n - 1] */

static const char *handle_path(intptr_t h)
{
    return (h >= 1 && h <= MAX_HANDLES) ? open_paths[h - 1] : NULL;
}

intptr_t CreateFile(const char *path, uint32_t access, uint32_t share, void *security,
                    uint32_t disposition, uint32_t flags, void *templ)
{
    (void)access; (void)share; (void)security; (void)disposition; (void)flags; (void)templ;
    if (!path)
        return -1;
    for (int i = 0; i < MAX_HANDLES; i++)
        if (!open_paths[i]) {
            open_paths[i] = strdup(path);
            return i + 1;
        }
    return -1;
}

intptr_t CloseHandle(intptr_t h)
{
    if (!handle_path(h))
        return 0;
    free(open_paths[h - 1]);
    open_paths[h - 1] = NULL;
    return 1;
}

intptr_t WriteFile(intptr_t h, const uint8_t *buf, int count, int *written, void *overlapped)
{
    const char *path = handle_path(h);
    char log[4096];
    FILE *f;
    (void)overlapped;
    if (written)
        *written = 0;
    if (!path || !buf || count < 0)
        return 0;
    snprintf(log, sizeof log, "%s/packets.log", stub_state_dir());
    if (!(f = fopen(log, "a")))
        return 0;
    fprintf(f, "%s\t", path);
    for (int i = 0; i < count; i++)
        fprintf(f, "%02X", buf[i]);
    fputc('\n', f);
    fclose(f);
    if (written)
        *written = count;
    return 1;
}
