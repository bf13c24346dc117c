/*
 * Stand-in for DeviceManagerDLL.dll, the maker's device-manager library (device tree queries,
 * driver install/uninstall, disable/enable/restart, rescan). Exports plain names; the exe's
 * config maps the decorated entry points to them (dllentry). Strings are UTF-8 char*.
 *
 * The device tree is the text file $MMC_STATE/devices, read on every call and written back after
 * every change. One node per line, fields separated by TABs, "-" for an empty field, '#' lines
 * are comments:
 *   instance id, parent instance id, status word (hex, CM DN_* bits), problem code (decimal),
 *   installed INF, port name (COMn), friendly name, hardware id 1, hardware id 2, ...
 * Status 0 = not present (a removed node that a rescan brings back). A node is present when its
 * status is not 0 and its parent is present and started (DN_STARTED 0x8); absent nodes are
 * skipped by Find and InstanceInfo. Started: 0x8|0x2, problem 0; disabled: 0x400, problem 22;
 * a root-enumerated node without driver: 0x400, problem 28.
 * Every node's Enum key (HKLM SYSTEM\CurrentControlSet\Enum\<instance id>, HardwareID as
 * REG_MULTI_SZ) is written to the registry store by DevMgrInit and by every change adding nodes.
 */
#include <pthread.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <unistd.h>
#include "regstore.h"

#define MAXDEV 128
#define MAXHW 8
#define BUF 1024                        /* StringBuilder capacity of the callers */
#define ST_STARTED 0x0000000A           /* DN_STARTED | DN_DRIVER_LOADED */
#define ST_PROBLEM 0x00000400
#define PROB_DISABLED 22
#define PROB_FAILED_INSTALL 28
#define ERR_NO_SUCH_DEVINST 0xE000020B
#define ERR_FILE_NOT_FOUND 2
#define CR_NO_SUCH_DEVNODE 0x0D
#define ENUM_KEY "SYSTEM\\CurrentControlSet\\Enum\\"

typedef struct {
    char inst[256], parent[256], inf[BUF], port[32], friendly[256], hw[MAXHW][256];
    unsigned st;
    int prob, nhw;
} Dev;

static Dev devs[MAXDEV];
static int ndev;
static int last_err;
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;

/* Per-thread iteration state: the Find record and the InstanceInfo handles (slot n = handle n). */
static __thread Dev find_cur;
static __thread int find_ok, find_pos;
static __thread char slots[64][256], child_par[256];
static __thread int nslot, child_pos;

static void path_of(char *out) { snprintf(out, BUF, "%s/devices", stub_state_dir()); }

static void field(char *dst, size_t size, const char *src)
{
    snprintf(dst, size, "%s", strcmp(src, "-") ? src : "");
}

static void load(void)
{
    char path[BUF], line[4096];
    FILE *f;
    ndev = 0;
    path_of(path);
    if (!(f = fopen(path, "r")))
        return;
    while (ndev < MAXDEV && fgets(line, sizeof line, f)) {
        char *p = line, *tok[8 + MAXHW];
        int n = 0;
        line[strcspn(line, "\r\n")] = 0;
        if (!*line || *line == '#')
            continue;
        while (n < 7 + MAXHW && p) {
            tok[n++] = p;
            if ((p = strchr(p, '\t')))
                *p++ = 0;
        }
        if (n < 7)
            continue;
        Dev *d = &devs[ndev++];
        memset(d, 0, sizeof *d);
        field(d->inst, sizeof d->inst, tok[0]);
        field(d->parent, sizeof d->parent, tok[1]);
        d->st = strtoul(tok[2], NULL, 0);
        d->prob = atoi(tok[3]);
        field(d->inf, sizeof d->inf, tok[4]);
        field(d->port, sizeof d->port, tok[5]);
        field(d->friendly, sizeof d->friendly, tok[6]);
        for (int i = 7; i < n; i++)
            field(d->hw[d->nhw++], sizeof d->hw[0], tok[i]);
    }
    fclose(f);
}

static const char *out(const char *s) { return *s ? s : "-"; }

static void save(void)
{
    char path[BUF], tmp[BUF + 8];
    FILE *f;
    path_of(path);
    snprintf(tmp, sizeof tmp, "%s.tmp", path);
    if (!(f = fopen(tmp, "w")))
        return;
    fputs("# instance\tparent\tstatus\tproblem\tinf\tport\tfriendly name\thardware ids...\n", f);
    for (int i = 0; i < ndev; i++) {
        Dev *d = &devs[i];
        fprintf(f, "%s\t%s\t0x%08X\t%d\t%s\t%s\t%s", d->inst, out(d->parent), d->st, d->prob,
                out(d->inf), out(d->port), out(d->friendly));
        for (int h = 0; h < d->nhw; h++)
            fprintf(f, "\t%s", d->hw[h]);
        fputc('\n', f);
    }
    fclose(f);
    rename(tmp, path);
}

static void write_enum(const Dev *d)
{
    char key[BUF];
    unsigned char data[MAXHW * 256 + 1];
    int len = 0;
    snprintf(key, sizeof key, ENUM_KEY "%s", d->inst);
    for (int h = 0; h < d->nhw; h++) {
        int l = strlen(d->hw[h]) + 1;
        memcpy(data + len, d->hw[h], l);
        len += l;
    }
    data[len++] = 0;
    reg_key_create(0, key);
    reg_value_set(0, key, "HardwareID", REG_MULTI_SZ_T, data, len);
}

static int find(const char *inst)
{
    for (int i = 0; inst && i < ndev; i++)
        if (!strcasecmp(devs[i].inst, inst))
            return i;
    return -1;
}

static int present(int i)
{
    for (int depth = 0; i >= 0 && depth < MAXDEV; depth++) {
        if (!devs[i].st)
            return 0;
        if (!devs[i].parent[0])
            return 1;
        i = find(devs[i].parent);
        if (i >= 0 && !(devs[i].st & 0x8))
            return 0;
    }
    return 0;
}

static int find_present(const char *inst)
{
    int i = find(inst);
    return (i >= 0 && present(i)) ? i : -1;
}

static int is_root(const Dev *d) { return !strncasecmp(d->inst, "ROOT\\", 5); }

/* Starts the node with its driver; a root-enumerated node has no driver until one is installed. */
static void start(Dev *d)
{
    int nodrv = is_root(d) && !d->inf[0];
    d->st = nodrv ? ST_PROBLEM : ST_STARTED;
    d->prob = nodrv ? PROB_FAILED_INSTALL : 0;
}

static void remove_tree(int i)
{
    char inst[256], key[BUF];
    snprintf(inst, sizeof inst, "%s", devs[i].inst);
    snprintf(key, sizeof key, ENUM_KEY "%s", inst);
    reg_key_delete(0, key);
    memmove(&devs[i], &devs[i + 1], (ndev - i - 1) * sizeof(Dev));
    ndev--;
    for (int j = 0; j < ndev; j++)
        if (!strcasecmp(devs[j].parent, inst)) {
            remove_tree(j);
            j = -1;
        }
}

static int has_children(const Dev *d)
{
    for (int i = 0; i < ndev; i++)
        if (!strcasecmp(devs[i].parent, d->inst))
            return 1;
    return 0;
}

/* A root-enumerated HID node reports the three collections of a touch controller. */
static void add_collections(int i)
{
    static const char *usage[3][3] = {
        {"HID-compliant touch screen", "HID_DEVICE_UP:000D_U:0004", ""},
        {"HID-compliant vendor-defined device", "HID_DEVICE_UP:FFDD_U:0004", ""},
        {"HID-compliant mouse", "HID_DEVICE_UP:0001_U:0001", "HID_DEVICE_SYSTEM_MOUSE"}};
    char par[256];
    unsigned hash = 0;
    if (!is_root(&devs[i]) || has_children(&devs[i]))
        return;
    snprintf(par, sizeof par, "%s", devs[i].inst);
    for (const char *p = par; *p; p++)
        hash = hash * 31 + (unsigned char)*p;
    for (int c = 0; c < 3 && ndev < MAXDEV; c++) {
        Dev *d = &devs[ndev++];
        memset(d, 0, sizeof *d);
        snprintf(d->inst, sizeof d->inst, "HID\\HID_DEVICE&COL%02d\\2&%08X&0&%04d", c + 1, hash, c);
        snprintf(d->parent, sizeof d->parent, "%s", par);
        snprintf(d->friendly, sizeof d->friendly, "%s", usage[c][0]);
        snprintf(d->inf, sizeof d->inf, "input.inf");
        snprintf(d->hw[d->nhw++], 256, "HID\\HID_DEVICE&COL%02d", c + 1);
        if (usage[c][2][0])
            snprintf(d->hw[d->nhw++], 256, "%s", usage[c][2]);
        snprintf(d->hw[d->nhw++], 256, "%s", usage[c][1]);
        snprintf(d->hw[d->nhw++], 256, "HID_DEVICE");
        d->st = ST_STARTED;
        write_enum(d);
    }
}

static int fail(int err)
{
    last_err = err;
    return -1;
}

/* Installs inf on node i: 0 ok, else -1 with the last error set. */
static int install(const char *inf, int i)
{
    char path[BUF];
    snprintf(path, sizeof path, "%s", inf ? inf : "");
    for (char *p = path; *p; p++)
        if (*p == '\\')
            *p = '/';
    if (!path[0] || access(path, R_OK))
        return fail(ERR_FILE_NOT_FOUND);
    snprintf(devs[i].inf, sizeof devs[i].inf, "%s", inf);
    if (devs[i].prob != PROB_DISABLED)
        start(&devs[i]);
    add_collections(i);
    return 0;
}

static void copy(char *dst, const char *src) { snprintf(dst, BUF, "%s", src); }

/* Every export works on the table between begin() (lock, read) and end() (write if changed, unlock). */
static void begin(void)
{
    pthread_mutex_lock(&lock);
    load();
}

static void end(int changed)
{
    if (changed)
        save();
    pthread_mutex_unlock(&lock);
}

int DevMgrInit(void)
{
    begin();
    for (int i = 0; i < ndev; i++)
        write_enum(&devs[i]);
    end(0);
    return 0;
}

int DevMgrFinish(void) { return 0; }

/* The stand-in shows no setup dialogs, so it needs no owner window. */
void DevMgrParentWindow(void *hwnd) { (void)hwnd; }

int DevMgrWin32LastErrGet(void) { return last_err; }

int DevMgrWin32LastErrClear(void)
{
    last_err = 0;
    return 0;
}

/* Re-enumerates removed (status 0) hardware nodes. */
int DevMgrRescanSync(void)
{
    begin();
    for (int i = 0; i < ndev; i++)
        if (!devs[i].st && !is_root(&devs[i]))
            start(&devs[i]);
    end(1);
    return 0;
}

/* Runs op on the present node inst and saves: 0 ok, -1 with ERROR_NO_SUCH_DEVINST. */
static int node_op(const char *inst, int (*op)(int))
{
    begin();
    int i = find_present(inst), r = i < 0 ? fail(ERR_NO_SUCH_DEVINST) : op(i);
    end(!r);
    return r;
}

static int op_disable(int i)
{
    devs[i].st = ST_PROBLEM;
    devs[i].prob = PROB_DISABLED;
    return 0;
}

static int op_enable(int i)
{
    if (devs[i].prob == PROB_DISABLED)
        start(&devs[i]);
    return 0;
}

static int op_restart(int i)
{
    if (devs[i].prob != PROB_DISABLED)
        start(&devs[i]);
    return 0;
}

/* A root-enumerated node goes with its children; hardware stays, re-enumerated without the INF
 * (and, as a new node, no longer disabled). */
static int op_uninstall(int i)
{
    if (is_root(&devs[i])) {
        remove_tree(i);
        return 0;
    }
    devs[i].inf[0] = 0;
    start(&devs[i]);
    return 0;
}

/* A root-enumerated node goes with its children; hardware is removed until the next rescan. */
static int op_delete(int i)
{
    if (is_root(&devs[i]))
        remove_tree(i);
    else
        devs[i].st = 0, devs[i].prob = 0;
    return 0;
}

int DevMgrDeviceDisable(const char *inst) { return node_op(inst, op_disable); }
int DevMgrDeviceEnable(const char *inst) { return node_op(inst, op_enable); }
int DevMgrDeviceRestart(const char *inst) { return node_op(inst, op_restart); }
int DevMgrDeviceDelete(const char *inst) { return node_op(inst, op_delete); }

/* inf names the driver package; the stand-in keeps no driver store, so only the node changes. */
int DevMgrUninstall(const char *inf, const char *inst)
{
    (void)inf;
    return node_op(inst, op_uninstall);
}

int DevMgrInstall(const char *inf, const char *inst)
{
    begin();
    int i = find_present(inst), r = i < 0 ? fail(ERR_NO_SUCH_DEVINST) : install(inf, i);
    end(!r);
    return r;
}

static int has_hwid(const Dev *d, const char *hwid)
{
    for (int h = 0; hwid && h < d->nhw; h++)
        if (!strcasecmp(d->hw[h], hwid))
            return 1;
    return 0;
}

/* Installs inf on every present node with the hardware id. */
int DevMgrInstallToHwId(const char *inf, const char *hwid)
{
    int r = 1;
    begin();
    for (int i = 0, n = ndev; i < n && r >= 0; i++)
        if (present(i) && has_hwid(&devs[i], hwid))
            r = install(inf, i);
    end(!r);
    return r > 0 ? fail(ERR_NO_SUCH_DEVINST) : r;
}

/* Creates ROOT\HIDCLASS\NNNN (first free number) with the hardware id; it becomes the Find record. */
int DevMgrDevNodeCreate(const char *inf, const char *hwid)
{
    (void)inf;
    int n = 0;
    char inst[256];
    begin();
    for (; n < 10000; n++) {
        snprintf(inst, sizeof inst, "ROOT\\HIDCLASS\\%04d", n);
        if (find(inst) < 0)
            break;
    }
    if (n == 10000 || ndev == MAXDEV) {
        end(0);
        return fail(ERR_NO_SUCH_DEVINST);
    }
    Dev *d = &devs[ndev++];
    memset(d, 0, sizeof *d);
    snprintf(d->inst, sizeof d->inst, "%s", inst);
    snprintf(d->parent, sizeof d->parent, "HTREE\\ROOT\\0");
    snprintf(d->friendly, sizeof d->friendly, "Serial touch controller");
    snprintf(d->hw[d->nhw++], 256, "%s", hwid ? hwid : "");
    start(d);
    write_enum(d);
    find_cur = *d;
    find_ok = 1;
    end(1);
    return 0;
}

/* Find*: next 0 starts over, else continues; 0 = found (now the FindInfo record), -1 = no more. */
static int find_next(int next, int (*match)(const Dev *, const char *), const char *arg)
{
    int r = -1;
    begin();
    for (int i = next ? find_pos : 0; i < ndev && r; i++)
        if (present(i) && match(&devs[i], arg)) {
            find_cur = devs[i];
            find_pos = i + 1;
            r = 0;
        }
    end(0);
    find_ok = !r;
    return r;
}

static int prefix(const Dev *d, const char *p) { return !p || !strncasecmp(d->inst, p, strlen(p)); }

/* pattern: instance id prefix ("" = every present node); the buffer is left as it is. */
int DevMgrFind(const char *pattern, int next) { return find_next(next, prefix, pattern); }
int DevMgrFindHwId(const char *hwid, int next) { return find_next(next, has_hwid, hwid); }

static int info(char *dst, const char *src)
{
    copy(dst, find_ok ? src : "");
    return find_ok ? 0 : -1;
}

int DevMgrFindInfoInstId(char *s) { return info(s, find_cur.inst); }
int DevMgrFindInfoParInstId(char *s) { return info(s, find_cur.parent); }
int DevMgrFindInfoOemInf(char *s) { return info(s, find_cur.inf); }
int DevMgrFindInfoFriendly(char *s) { return info(s, find_cur.friendly); }

/* n of the record's port COMn, 0 when it is no serial port. */
int DevMgrFindInfoPortNo(void)
{
    return (find_ok && !strncasecmp(find_cur.port, "COM", 3)) ? atoi(find_cur.port + 3) : 0;
}

/* Node state as DeviceNodeStatus reads it: 0x100 started, 0x20 disabled, 0x40 problem. */
unsigned DevMgrFindInfoNodeSt(void)
{
    if (!find_ok)
        return 0x10;
    return ((find_cur.st & 0x8) ? 0x100 : 0) | (find_cur.prob == PROB_DISABLED ? 0x20 : 0) |
           (find_cur.prob ? 0x40 : 0);
}

/* InstanceInfo: handles number the instance ids met since Begin. */
static int slot(const char *inst)
{
    nslot = nslot % 63 + 1;
    snprintf(slots[nslot], sizeof slots[0], "%s", inst);
    return nslot;
}

static const char *slot_inst(int h) { return (h > 0 && h < 64) ? slots[h] : ""; }

int DevMgrInstanceInfoBegin(const char *inst, int *handle)
{
    int i;
    nslot = 0;
    begin();
    i = find_present(inst);
    end(0);
    *handle = i < 0 ? 0 : slot(inst);
    return i < 0 ? -1 : 0;
}

int DevMgrInstanceInfoGetPar(char *s, int *handle)
{
    int i;
    char par[256] = "";
    begin();
    i = find_present(slot_inst(*handle));
    if (i >= 0 && find_present(devs[i].parent) >= 0)
        snprintf(par, sizeof par, "%s", devs[i].parent);
    end(0);
    copy(s, par);
    if (!par[0])
        return -1;
    *handle = slot(par);
    return 0;
}

/* first != 0: first child of the handle's node; else the next child after the last one given. */
int DevMgrInstanceInfoGetChild(int first, char *s, int *handle)
{
    char inst[256] = "";
    if (first) {
        snprintf(child_par, sizeof child_par, "%s", slot_inst(*handle));
        child_pos = 0;
    }
    begin();
    for (int i = child_pos; i < ndev && child_par[0] && !inst[0]; i++)
        if (!strcasecmp(devs[i].parent, child_par) && present(i)) {
            snprintf(inst, sizeof inst, "%s", devs[i].inst);
            child_pos = i + 1;
        }
    end(0);
    copy(s, inst);
    if (!inst[0])
        return -1;
    *handle = slot(inst);
    return 0;
}

/* CM status word, problem code, and CR (0, or CR_NO_SUCH_DEVNODE for a node that is gone). */
int DevMgrInstanceInfoGetStatus(int handle, int *st, int *prob, int *cr)
{
    int i;
    begin();
    i = find_present(slot_inst(handle));
    *st = i < 0 ? 0 : (int)devs[i].st;
    *prob = i < 0 ? 0 : devs[i].prob;
    end(0);
    *cr = i < 0 ? CR_NO_SUCH_DEVNODE : 0;
    return i < 0 ? -1 : 0;
}

int DevMgrInstanceInfoEnd(void)
{
    nslot = 0;
    child_par[0] = 0;
    return 0;
}
