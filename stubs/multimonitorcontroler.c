/*
 * Stand-in for the maker's MultiMonitorControlerDLL.dll (the exports the program calls, under
 * plain names; src/App.config maps the decorated names onto them).
 * Monitors: the screens of the X display in $DISPLAY (Xinerama screens, else the default screen),
 * named "Display 0", "Display 1"... as Mono names its screens. Monitor n has the instance
 * DISPLAY\MON000<n+1>\4&1A2B3C4D&0&UID<n> and the symbol \\?\<instance, '\' -> '#'>#{monitor GUID}.
 * Touch-to-monitor links: $MMC_STATE/digimon, one line per link
 * "<monitor index 0-based>\t<touch collection instance>\t<driver node instance>".
 * REG_ACCESS calls: the registry store of regstore.c. State is read afresh on every call.
 */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <X11/Xlib.h>
#include <X11/extensions/Xinerama.h>
#include "regstore.h"

#define MONITOR_GUID "{e6f07b5f-ee97-4a90-b076-33f57bf4eaa7}"
#define HID_GUID "{4d1e55b2-f16f-11cf-88cb-001111000030}"
#define MAX_MONITORS 16
#define MAX_LINKS 64

/* Structs as Mono marshals them (CharSet.Auto = 1-byte UTF-8 chars). */
typedef struct { int left, top, right, bottom; } RECT;
typedef struct {
    int cb;
    char DeviceName[32], DeviceString[128];
    int stateflags;
    char DeviceID[128], DeviceKey[128];
} DISPLAY_DEVICE;
typedef struct { int hPhysicalMonitor; char szPhysicalMonitorDescription[128]; } PHYSICAL_MONITOR;
typedef struct { int DisplayOrientation, HORZSIZE_mm, VERTSIZE_mm, HORZRES_px, VERTRES_px; } DISPLAY_DEVICE_OPTION;
typedef struct {
    char monitorSymbol[128], touchSymbol[128], monitorInst[128], touchInst[128];
    char edidName[32], edidUnspecified[32], edidSerial[32];
    int touchCount, typeMirr, typeWDDM;
} DIGIMON_INFO;
typedef struct { char parInst[128], touchInst[128], monitorInst[128]; } DIGIMON_LINK;
typedef struct {
    char key[1024], entry[1024], str[1024];
    int value, result, exHKY, exByte;
    unsigned char data[1024];
} REG_ACCESS;

typedef struct { int x, y, w, h, wmm, hmm; } MONITOR;
typedef struct { int monitor; char touch[128], node[128]; } LINK;

/* The monitors of the X display; returns their count (0 without a display). */
static int read_monitors(MONITOR *m)
{
    Display *d = XOpenDisplay(NULL);
    if (!d)
        return 0;
    int scr = DefaultScreen(d), n = 0, ev, er;
    double mmx = (double)DisplayWidthMM(d, scr) / DisplayWidth(d, scr);
    double mmy = (double)DisplayHeightMM(d, scr) / DisplayHeight(d, scr);
    if (XineramaQueryExtension(d, &ev, &er) && XineramaIsActive(d)) {
        XineramaScreenInfo *s = XineramaQueryScreens(d, &n);
        n = n > MAX_MONITORS ? MAX_MONITORS : n;
        for (int i = 0; i < n; i++)
            m[i] = (MONITOR){ s[i].x_org, s[i].y_org, s[i].width, s[i].height, 0, 0 };
        if (s)
            XFree(s);
    }
    if (n == 0) {
        m[0] = (MONITOR){ 0, 0, DisplayWidth(d, scr), DisplayHeight(d, scr), 0, 0 };
        n = 1;
    }
    for (int i = 0; i < n; i++) {
        m[i].wmm = (int)(m[i].w * mmx + 0.5);
        m[i].hmm = (int)(m[i].h * mmy + 0.5);
    }
    XCloseDisplay(d);
    return n;
}

static void monitor_inst(int i, char *out, size_t size)
{
    snprintf(out, size, "DISPLAY\\MON%04d\\4&1A2B3C4D&0&UID%d", i + 1, i);
}

/* "\\?\" + instance with '\' -> '#' + "#" + guid */
static void inst_symbol(const char *inst, const char *guid, char *out, size_t size)
{
    size_t n = snprintf(out, size, "\\\\?\\");
    for (const char *p = inst; *p && n + 1 < size; p++)
        out[n++] = (*p == '\\') ? '#' : *p;
    if (n + 1 < size)
        out[n++] = '#';
    for (const char *p = guid; n + 1 < size && *p; p++)
        out[n++] = *p;
    out[n] = 0;
}

static void digimon_path(char *out, size_t size)
{
    snprintf(out, size, "%s/digimon", stub_state_dir());
}

/* The links of the digimon table; returns their count. */
static int read_links(LINK *l)
{
    char path[4096], line[512];
    digimon_path(path, sizeof path);
    FILE *f = fopen(path, "r");
    if (!f)
        return 0;
    int n = 0;
    while (n < MAX_LINKS && fgets(line, sizeof line, f)) {
        line[strcspn(line, "\r\n")] = 0;
        char *a = strtok(line, "\t"), *b = strtok(NULL, "\t"), *c = strtok(NULL, "\t");
        if (!a || !b || !c || *a < '0' || *a > '9')
            continue;
        l[n].monitor = atoi(a);
        snprintf(l[n].touch, sizeof l[n].touch, "%s", b);
        snprintf(l[n].node, sizeof l[n].node, "%s", c);
        n++;
    }
    fclose(f);
    return n;
}

int GetMonitorNumOfMirror(void)
{
    MONITOR m[MAX_MONITORS];
    return read_monitors(m);
}

int GetMonitorNumOfXDDM(void)
{
    MONITOR m[MAX_MONITORS];
    return read_monitors(m);
}

/* 1 = WDDM: the monitor count comes from GetMonitorNumOfMirror. */
int GetMonitorDriverType(void)
{
    return 1;
}

void GetMonitorInfoW(int id, RECT *rect, DISPLAY_DEVICE *dd, PHYSICAL_MONITOR *pm)
{
    MONITOR m[MAX_MONITORS];
    int n = read_monitors(m);
    memset(rect, 0, sizeof *rect);
    memset(dd, 0, sizeof *dd);
    memset(pm, 0, sizeof *pm);
    dd->cb = sizeof *dd;
    if (id < 0 || id >= n)
        return;
    *rect = (RECT){ m[id].x, m[id].y, m[id].x + m[id].w, m[id].y + m[id].h };
    snprintf(dd->DeviceName, sizeof dd->DeviceName, "Display %d", id);
    snprintf(dd->DeviceString, sizeof dd->DeviceString, "X Window System screen %d", id);
    dd->stateflags = 0x1 | 0x2 | (id == 0 ? 0x4 : 0);
    char inst[128];
    monitor_inst(id, inst, sizeof inst);
    inst_symbol(inst, MONITOR_GUID, dd->DeviceID, sizeof dd->DeviceID);
    snprintf(dd->DeviceKey, sizeof dd->DeviceKey,
             "\\Registry\\Machine\\System\\CurrentControlSet\\Control\\Class\\{4d36e96e-e325-11ce-bfc1-08002be10318}\\%04d", id);
    pm->hPhysicalMonitor = id + 1;
    snprintf(pm->szPhysicalMonitorDescription, sizeof pm->szPhysicalMonitorDescription,
             "Generic Monitor %dx%d", m[id].w, m[id].h);
}

void GetMonitorOption(int id, DISPLAY_DEVICE_OPTION *opt)
{
    MONITOR m[MAX_MONITORS];
    int n = read_monitors(m);
    memset(opt, 0, sizeof *opt);
    if (id < 0 || id >= n)
        return;
    *opt = (DISPLAY_DEVICE_OPTION){ 0, m[id].wmm, m[id].hmm, m[id].w, m[id].h };
}

void GetDigimonInfo(int id, DIGIMON_INFO *info)
{
    MONITOR m[MAX_MONITORS];
    LINK l[MAX_LINKS];
    int n = read_monitors(m), nl = read_links(l);
    memset(info, 0, sizeof *info);
    info->typeWDDM = 1;
    if (id < 0 || id >= n)
        return;
    monitor_inst(id, info->monitorInst, sizeof info->monitorInst);
    inst_symbol(info->monitorInst, MONITOR_GUID, info->monitorSymbol, sizeof info->monitorSymbol);
    snprintf(info->edidName, sizeof info->edidName, "MON%04d", id + 1);
    snprintf(info->edidSerial, sizeof info->edidSerial, "%08d", id + 1);
    for (int i = 0; i < nl; i++) {
        if (l[i].monitor != id)
            continue;
        if (info->touchCount++ == 0) {
            snprintf(info->touchInst, sizeof info->touchInst, "%s", l[i].touch);
            inst_symbol(l[i].touch, HID_GUID, info->touchSymbol, sizeof info->touchSymbol);
        }
    }
}

void GetDigimonLink(DIGIMON_LINK *link)
{
    LINK l[MAX_LINKS];
    int nl = read_links(l);
    link->parInst[sizeof link->parInst - 1] = 0;
    memset(link->touchInst, 0, sizeof link->touchInst);
    memset(link->monitorInst, 0, sizeof link->monitorInst);
    for (int i = 0; i < nl; i++) {
        if (strcasecmp(l[i].node, link->parInst) == 0) {
            snprintf(link->touchInst, sizeof link->touchInst, "%s", l[i].touch);
            monitor_inst(l[i].monitor, link->monitorInst, sizeof link->monitorInst);
            return;
        }
    }
}

/* The number of touch devices linked to more than one monitor. */
int CheckDigimon(void)
{
    LINK l[MAX_LINKS];
    int nl = read_links(l), count = 0;
    for (int i = 0; i < nl; i++) {
        int first = 1, other = 0;
        for (int j = 0; j < nl; j++) {
            if (strcasecmp(l[i].touch, l[j].touch) != 0)
                continue;
            if (j < i)
                first = 0;
            if (l[j].monitor != l[i].monitor)
                other = 1;
        }
        count += first && other;
    }
    return count;
}

void CleanDigimon(void)
{
    char path[4096];
    digimon_path(path, sizeof path);
    FILE *f = fopen(path, "w");
    if (f)
        fclose(f);
}

/* ---- REG_ACCESS: key, entry, str are NUL-terminated within 1024; result 0 = OK ---- */

static int ra_hive(const REG_ACCESS *ra)
{
    return (ra->exHKY == 1 || (unsigned int)ra->exHKY == 0x80000001u) ? 1 : 0;
}

static void ra_terminate(REG_ACCESS *ra)
{
    ra->key[1023] = ra->entry[1023] = ra->str[1023] = 0;
}

/* parent key + '\' + child (str, else entry) into out; returns 0 when a child is named. */
static int ra_child(REG_ACCESS *ra, char *out, size_t size)
{
    const char *child = ra->str[0] ? ra->str : ra->entry;
    if (!child[0])
        return -1;
    snprintf(out, size, "%s\\%s", ra->key, child);
    return 0;
}

void CheckRegKey(REG_ACCESS *ra)
{
    ra_terminate(ra);
    ra->result = reg_key_exists(ra_hive(ra), ra->key) ? 0 : 1;
}

void GetRegSubKeyNum(REG_ACCESS *ra)
{
    ra_terminate(ra);
    int n = reg_subkey_count(ra_hive(ra), ra->key);
    ra->value = n < 0 ? 0 : n;
    ra->result = n < 0 ? 1 : 0;
}

void GetRegSubKeyEnum(REG_ACCESS *ra)
{
    ra_terminate(ra);
    char name[1024];
    ra->result = reg_subkey_name(ra_hive(ra), ra->key, ra->value, name, sizeof name) ? 1 : 0;
    memset(ra->str, 0, sizeof ra->str);
    if (ra->result == 0)
        snprintf(ra->str, sizeof ra->str, "%s", name);
}

void CreateRegKey(REG_ACCESS *ra)
{
    ra_terminate(ra);
    char key[2100];
    if (ra_child(ra, key, sizeof key) != 0)
        snprintf(key, sizeof key, "%s", ra->key);
    ra->result = reg_key_create(ra_hive(ra), key) ? 1 : 0;
}

void DeleteRegKey(REG_ACCESS *ra)
{
    ra_terminate(ra);
    char key[2100];
    ra->result = (ra_child(ra, key, sizeof key) == 0 && reg_key_delete(ra_hive(ra), key) == 0) ? 0 : 1;
}

void DeleteRegEntry(REG_ACCESS *ra)
{
    ra_terminate(ra);
    ra->result = reg_value_delete(ra_hive(ra), ra->key, ra->entry) ? 1 : 0;
}

/* REG_SZ, REG_EXPAND_SZ: the text; REG_MULTI_SZ: its first string. */
void GetRegEntryStr(REG_ACCESS *ra)
{
    ra_terminate(ra);
    unsigned char buf[1024];
    int type = 0, len = sizeof buf - 1;
    int rc = reg_value_get(ra_hive(ra), ra->key, ra->entry, &type, buf, &len);
    memset(ra->str, 0, sizeof ra->str);
    if (rc != 0 || (type != REG_SZ_T && type != REG_EXPAND_SZ_T && type != REG_MULTI_SZ_T)) {
        ra->result = 1;
        return;
    }
    buf[len] = 0;
    snprintf(ra->str, sizeof ra->str, "%s", (char *)buf);
    ra->result = 0;
}

void SetRegEntryStr(REG_ACCESS *ra)
{
    ra_terminate(ra);
    int hive = ra_hive(ra);
    ra->result = (reg_key_exists(hive, ra->key) &&
                  reg_value_set(hive, ra->key, ra->entry, REG_SZ_T, (unsigned char *)ra->str, strlen(ra->str) + 1) == 0) ? 0 : 1;
}

/* exByte 1-4: the stored width (REG_BINARY, little-endian); else a REG_DWORD. */
void GetRegEntryVal(REG_ACCESS *ra)
{
    ra_terminate(ra);
    unsigned char buf[8] = { 0 };
    int type = 0, len = sizeof buf;
    int rc = reg_value_get(ra_hive(ra), ra->key, ra->entry, &type, buf, &len);
    ra->result = 1;
    if (rc != 0 || (type != REG_BINARY_T && type != REG_DWORD_T && type != REG_QWORD_T) || len == 0)
        return;
    int width = (type == REG_BINARY_T && ra->exByte >= 1 && ra->exByte <= 4) ? ra->exByte : 4;
    unsigned int v = 0;
    for (int i = (width < len ? width : len) - 1; i >= 0; i--)
        v = (v << 8) | buf[i];
    ra->value = (int)v;
    ra->result = 0;
}

void SetRegEntryVal(REG_ACCESS *ra)
{
    ra_terminate(ra);
    int hive = ra_hive(ra);
    int width = (ra->exByte >= 1 && ra->exByte <= 4) ? ra->exByte : 4;
    unsigned char buf[4];
    for (int i = 0; i < 4; i++)
        buf[i] = (unsigned char)((unsigned int)ra->value >> (8 * i));
    ra->result = (reg_key_exists(hive, ra->key) &&
                  reg_value_set(hive, ra->key, ra->entry, width == ra->exByte ? REG_BINARY_T : REG_DWORD_T, buf, width) == 0) ? 0 : 1;
}

/* data[0..exByte-1] = the first min(exByte, stored length) bytes of any type, zeros after. */
void GetRegEntryByte(REG_ACCESS *ra)
{
    ra_terminate(ra);
    int want = ra->exByte < 0 ? 0 : (ra->exByte > 1024 ? 1024 : ra->exByte);
    int type = 0, len = want;
    memset(ra->data, 0, sizeof ra->data);
    ra->result = reg_value_get(ra_hive(ra), ra->key, ra->entry, &type, ra->data, &len) ? 1 : 0;
}

void SetRegEntryByte(REG_ACCESS *ra)
{
    ra_terminate(ra);
    int hive = ra_hive(ra);
    int len = ra->exByte < 0 ? 0 : (ra->exByte > 1024 ? 1024 : ra->exByte);
    ra->result = (reg_key_exists(hive, ra->key) &&
                  reg_value_set(hive, ra->key, ra->entry, REG_BINARY_T, ra->data, len) == 0) ? 0 : 1;
}
