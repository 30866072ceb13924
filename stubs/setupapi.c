/*
 * Stand-in for Windows' setupapi.dll, built to libsetupapi.so, with only the four calls
 * that Form1 makes. The ports class lists the links in the folder named by SETUPAPI_PORTS
 * (default /dev/serial/by-id, where Linux keeps its USB serial adapters), each with the
 * friendly name "<link name> (<device the link resolves to>)"; any other class is empty.
 */
#include <dirent.h>
#include <errno.h>
#include <limits.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#define ERROR_INVALID_DATA        13
#define ERROR_INSUFFICIENT_BUFFER 122
#define ERROR_NO_MORE_ITEMS       259
#define SPDRP_FRIENDLYNAME        0x0C
#define REG_SZ                    1

typedef struct { unsigned int d1; unsigned short d2, d3; unsigned char d4[8]; } GUID;

/* SetupAPI.SP_DEVINFO_DATA as the caller lays it out */
typedef struct { int cbSize; GUID classGuid; int devInst; int reserved; } SP_DEVINFO_DATA;

/* The device information set: the ports' friendly names */
typedef struct { GUID guid; int count; char **names; } DEVINFO;

static const GUID GUID_DEVCLASS_PORTS =
    { 0x4d36e978, 0xe325, 0x11ce, { 0xbf, 0xc1, 0x08, 0x00, 0x2b, 0xe1, 0x03, 0x18 } };

void *SetupDiGetClassDevs(const GUID *classGuid, int enumerator, void *hwndParent, int flags)
{
    DEVINFO *set = calloc(1, sizeof(DEVINFO));
    const char *dir = getenv("SETUPAPI_PORTS");
    char path[PATH_MAX], dev[PATH_MAX];
    struct dirent *ent;
    DIR *d;

    set->guid = *classGuid;
    if (memcmp(classGuid, &GUID_DEVCLASS_PORTS, sizeof(GUID)) != 0)
        return set;
    if (!dir)
        dir = "/dev/serial/by-id";
    if (!(d = opendir(dir)))
        return set;
    while ((ent = readdir(d)) != NULL) {
        snprintf(path, sizeof path, "%s/%s", dir, ent->d_name);
        /* DIGCF_PRESENT: only links that lead to a device */
        if (ent->d_name[0] == '.' || !realpath(path, dev))
            continue;
        set->names = realloc(set->names, (set->count + 1) * sizeof(char *));
        set->names[set->count] = malloc(strlen(ent->d_name) + strlen(dev) + 4);
        sprintf(set->names[set->count++], "%s (%s)", ent->d_name, dev);
    }
    closedir(d);
    return set;
}

int SetupDiEnumDeviceInfo(void *deviceInfoSet, int memberIndex, SP_DEVINFO_DATA *deviceInfoData)
{
    DEVINFO *set = deviceInfoSet;

    if (memberIndex < 0 || memberIndex >= set->count) {
        errno = ERROR_NO_MORE_ITEMS;
        return 0;
    }
    deviceInfoData->classGuid = set->guid;
    deviceInfoData->devInst = memberIndex;
    return 1;
}

int SetupDiGetDeviceRegistryProperty(void *deviceInfoSet, SP_DEVINFO_DATA *deviceInfoData, int property,
                                     int *propertyRegDataType, char *propertyBuffer, int propertyBufferSize,
                                     int *requiredSize)
{
    DEVINFO *set = deviceInfoSet;
    const char *name;
    int size;

    if (property != SPDRP_FRIENDLYNAME || deviceInfoData->devInst >= set->count) {
        errno = ERROR_INVALID_DATA;
        return 0;
    }
    name = set->names[deviceInfoData->devInst];
    size = strlen(name) + 1;
    *propertyRegDataType = REG_SZ;
    *requiredSize = size;
    if (propertyBufferSize < size) {
        errno = ERROR_INSUFFICIENT_BUFFER;
        return 0;
    }
    memcpy(propertyBuffer, name, size);
    return 1;
}

unsigned int SetupDiDestroyDeviceInfoList(void *deviceInfoSet)
{
    DEVINFO *set = deviceInfoSet;

    while (set->count > 0)
        free(set->names[--set->count]);
    free(set->names);
    free(set);
    return 1;
}
