/*
 * Stand-in for the Windows registry (see regstore.h), shared with stubs/bin/reg, which reads and
 * writes exactly the same files.
 *
 * Layout, under $MMC_STATE/registry/:
 *   HKLM/ and HKCU/          the two hives (exHKY 0 and 1)
 *   <hive>/A/B/C/            key A\B\C: one folder per key, named as the key was created
 *   <key folder>/=<name>     value <name> of that key ("=" alone: the default value "@")
 * A key is found case-insensitively (ASCII), a value name case-sensitively. In folder and value
 * file names '%' is written %25 and '/' %2F; a key name that starts with '=' or '.' has that
 * first character written %3D or %2E (so keys and values never collide). A value file holds the
 * type as a decimal number (REG_*_T), a '\n', then the raw data bytes: REG_SZ/REG_EXPAND_SZ are
 * UTF-8 text ended by one NUL, REG_MULTI_SZ UTF-8 strings each ended by NUL then a final NUL,
 * REG_DWORD 4 bytes and REG_QWORD 8 bytes little-endian, REG_BINARY the bytes as they are.
 * Subkeys are listed sorted by name (ASCII case-insensitive). Nothing is cached between calls.
 */
#define _GNU_SOURCE
#include <dirent.h>
#include <errno.h>
#include <ftw.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/stat.h>
#include <unistd.h>
#include "regstore.h"

#define PATH_MAX_LEN 8192

const char *stub_state_dir(void)
{
    const char *s = getenv("MMC_STATE");
    return (s && *s) ? s : ".";
}

/* Encodes one key (is_key) or value name into a file name. */
static void enc_name(const char *name, int is_key, char *out, size_t size)
{
    size_t n = 0;
    for (const char *p = name; *p && n + 4 < size; p++) {
        if (*p == '%' || *p == '/' || (is_key && p == name && (*p == '=' || *p == '.')))
            n += sprintf(out + n, "%%%02X", (unsigned char)*p);
        else
            out[n++] = *p;
    }
    out[n] = 0;
}

static void dec_name(const char *file, char *out, size_t size)
{
    size_t n = 0;
    unsigned int c;
    for (const char *p = file; *p && n + 1 < size; p++) {
        if (*p == '%' && sscanf(p + 1, "%2x", &c) == 1) {
            out[n++] = (char)c;
            p += 2;
        } else {
            out[n++] = *p;
        }
    }
    out[n] = 0;
}

/* Folder of the key in path; with create, missing keys are made. Returns 0 when found. */
static int key_path(int hive, const char *key, int create, char *path)
{
    char comp[1024], file[4096], name[4096];
    snprintf(path, PATH_MAX_LEN, "%s/registry/%s", stub_state_dir(), hive == 1 ? "HKCU" : "HKLM");
    if (create) {
        char tmp[PATH_MAX_LEN];
        snprintf(tmp, sizeof tmp, "%s/registry", stub_state_dir());
        mkdir(stub_state_dir(), 0755);
        mkdir(tmp, 0755);
        mkdir(path, 0755);
    }
    struct stat st;
    if (stat(path, &st) != 0)
        return -1;
    const char *p = key ? key : "";
    while (*p) {
        size_t len = strcspn(p, "\\");
        if (len > 0 && len < sizeof comp) {
            memcpy(comp, p, len);
            comp[len] = 0;
            DIR *d = opendir(path);
            if (!d)
                return -1;
            struct dirent *e;
            int found = 0;
            while ((e = readdir(d)) != NULL) {
                if (e->d_name[0] == '=' || e->d_name[0] == '.')
                    continue;
                dec_name(e->d_name, name, sizeof name);
                if (strcasecmp(name, comp) == 0) {
                    snprintf(file, sizeof file, "%s", e->d_name);
                    found = 1;
                    break;
                }
            }
            closedir(d);
            if (!found) {
                if (!create)
                    return -1;
                enc_name(comp, 1, file, sizeof file);
            }
            size_t pl = strlen(path);
            snprintf(path + pl, PATH_MAX_LEN - pl, "/%s", file);
            if (!found && mkdir(path, 0755) != 0)
                return -1;
        }
        p += len;
        if (*p == '\\')
            p++;
    }
    return 0;
}

static int value_path(int hive, const char *key, const char *name, int create, char *path)
{
    char file[4096];
    if (key_path(hive, key, create, path) != 0)
        return -1;
    enc_name(name ? name : "", 0, file, sizeof file);
    size_t pl = strlen(path);
    snprintf(path + pl, PATH_MAX_LEN - pl, "/=%s", file);
    return 0;
}

int reg_key_exists(int hive, const char *key)
{
    char path[PATH_MAX_LEN];
    return key_path(hive, key, 0, path) == 0;
}

int reg_key_create(int hive, const char *key)
{
    char path[PATH_MAX_LEN];
    return key_path(hive, key, 1, path);
}

static int rm_entry(const char *p, const struct stat *st, int flag, struct FTW *f)
{
    (void)st; (void)flag; (void)f;
    return remove(p);
}

int reg_key_delete(int hive, const char *key)
{
    char path[PATH_MAX_LEN];
    if (key_path(hive, key, 0, path) != 0)
        return -1;
    return nftw(path, rm_entry, 16, FTW_DEPTH | FTW_PHYS);
}

static int cmp_names(const void *a, const void *b)
{
    const char *x = *(char *const *)a, *y = *(char *const *)b;
    int c = strcasecmp(x, y);
    return c ? c : strcmp(x, y);
}

/* The sorted (decoded) subkey names of a key; NULL when the key is missing. */
static char **subkeys(int hive, const char *key, int *count)
{
    char path[PATH_MAX_LEN], name[4096];
    if (key_path(hive, key, 0, path) != 0)
        return NULL;
    DIR *d = opendir(path);
    if (!d)
        return NULL;
    char **list = NULL;
    int n = 0;
    struct dirent *e;
    while ((e = readdir(d)) != NULL) {
        if (e->d_name[0] == '=' || e->d_name[0] == '.')
            continue;
        dec_name(e->d_name, name, sizeof name);
        list = realloc(list, sizeof(char *) * (n + 1));
        list[n++] = strdup(name);
    }
    closedir(d);
    qsort(list, n, sizeof(char *), cmp_names);
    *count = n;
    return list ? list : calloc(1, sizeof(char *));
}

static void free_list(char **list, int n)
{
    for (int i = 0; i < n; i++)
        free(list[i]);
    free(list);
}

int reg_subkey_count(int hive, const char *key)
{
    int n = 0;
    char **list = subkeys(hive, key, &n);
    if (!list)
        return -1;
    free_list(list, n);
    return n;
}

int reg_subkey_name(int hive, const char *key, int index, char *out, int size)
{
    int n = 0, rc = -1;
    char **list = subkeys(hive, key, &n);
    if (!list)
        return -1;
    if (index >= 0 && index < n && size > 0) {
        snprintf(out, size, "%s", list[index]);
        rc = 0;
    }
    free_list(list, n);
    return rc;
}

int reg_value_get(int hive, const char *key, const char *name, int *type, unsigned char *data, int *len)
{
    char path[PATH_MAX_LEN];
    int t = 0, c;
    if (value_path(hive, key, name, 0, path) != 0)
        return -1;
    FILE *f = fopen(path, "rb");
    if (!f)
        return -1;
    if (fscanf(f, "%d", &t) != 1 || fgetc(f) != '\n') {
        fclose(f);
        return -1;
    }
    int n = 0;
    while ((c = fgetc(f)) != EOF) {
        if (data && n < *len)
            data[n] = (unsigned char)c;
        n++;
    }
    fclose(f);
    if (type)
        *type = t;
    *len = (data && n > *len) ? *len : n;
    return 0;
}

int reg_value_set(int hive, const char *key, const char *name, int type, const unsigned char *data, int len)
{
    char path[PATH_MAX_LEN], tmp[PATH_MAX_LEN + 16];
    if (value_path(hive, key, name, 1, path) != 0)
        return -1;
    snprintf(tmp, sizeof tmp, "%s.%d.tmp", path, (int)getpid());
    FILE *f = fopen(tmp, "wb");
    if (!f)
        return -1;
    fprintf(f, "%d\n", type);
    if (len > 0)
        fwrite(data, 1, len, f);
    if (fclose(f) != 0 || rename(tmp, path) != 0) {
        unlink(tmp);
        return -1;
    }
    return 0;
}

int reg_value_delete(int hive, const char *key, const char *name)
{
    char path[PATH_MAX_LEN];
    if (value_path(hive, key, name, 0, path) != 0)
        return -1;
    return unlink(path) == 0 ? 0 : -1;
}
