/*
 * Stand-in for the device-serial enumerator DeviceInfo.dll. The devices attached are the lines of
 * devices.txt in the input folder: the device type code, a space, then the serial number.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "input.h"

struct devseries { uint32_t cbSize; uint8_t type; char szSeries[260]; };

int32_t Open(uintptr_t *device)
{
    if (!stub_exists("devices.txt"))
        return -1;
    *device = (uintptr_t)malloc(1);
    return 0;
}

void Close(uintptr_t device)
{
    free((void *)device);
}

/* Points *series at a new array of the devices and sets *count. */
int32_t GetAllDevSeries(uintptr_t device, struct devseries **series, uint32_t *count)
{
    size_t len;
    char *text = (char *)stub_read("devices.txt", &len), *save = NULL;
    if (device == 0 || text == NULL) {
        free(text);
        return -1;
    }
    struct devseries *all = calloc(len / 2 + 1, sizeof(struct devseries));
    uint32_t n = 0;
    unsigned type;
    for (char *line = strtok_r(text, "\r\n", &save); line; line = strtok_r(NULL, "\r\n", &save)) {
        if (sscanf(line, "%u %259s", &type, all[n].szSeries) == 2) {
            all[n].cbSize = sizeof(struct devseries);
            all[n++].type = (uint8_t)type;
        }
    }
    free(text);
    *series = all;
    *count = n;
    return 0;
}
