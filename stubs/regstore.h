/*
 * Stand-in for the Windows registry, shared by the stand-ins of stubs/ (the REG_ACCESS calls of
 * MultiMonitorControlerDLL.dll, the device manager's Enum keys) and by stubs/bin/reg.
 * The store is a folder tree under $MMC_STATE/registry (see regstore.c for the layout).
 * hive: 0 HKEY_LOCAL_MACHINE, 1 HKEY_CURRENT_USER. key: a path with '\' separators, compared
 * case-insensitively; value names are case-sensitive. Functions return 0 on success.
 */
#ifndef REGSTORE_H
#define REGSTORE_H

#define REG_SZ_T 1
#define REG_EXPAND_SZ_T 2
#define REG_BINARY_T 3
#define REG_DWORD_T 4
#define REG_MULTI_SZ_T 7
#define REG_QWORD_T 11

/* The state folder: $MMC_STATE, or the current folder when it is not set. */
const char *stub_state_dir(void);

int reg_key_exists(int hive, const char *key);      /* 1 when the key exists, else 0 */
int reg_key_create(int hive, const char *key);      /* creates missing parents too */
int reg_key_delete(int hive, const char *key);      /* deletes the key and its whole tree */
int reg_subkey_count(int hive, const char *key);    /* -1 when the key is missing */
int reg_subkey_name(int hive, const char *key, int index, char *out, int size);
/* *len is the buffer size on entry and the data length on return; *type gets the REG_*_T.
 * A longer value is cut to the buffer (*len = bytes copied); data NULL gives the full length.
 * reg_value_set creates the key when it is missing. */
int reg_value_get(int hive, const char *key, const char *name, int *type, unsigned char *data, int *len);
int reg_value_set(int hive, const char *key, const char *name, int type, const unsigned char *data, int len);
int reg_value_delete(int hive, const char *key, const char *name);

#endif
