/* Stand-in support, not a vendor library: see input.h. */
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "input.h"

char *stub_path(const char *name)
{
    const char *dir = getenv("DEVICE_INPUT_DIR");
    if (dir == NULL || *dir == '\0')
        return NULL;
    char *path = malloc(strlen(dir) + strlen(name) + 2);
    sprintf(path, "%s/%s", dir, name);
    return path;
}

unsigned char *stub_read(const char *name, size_t *len)
{
    char *path = stub_path(name);
    FILE *f = path ? fopen(path, "rb") : NULL;
    free(path);
    if (f == NULL)
        return NULL;
    fseek(f, 0, SEEK_END);
    long size = ftell(f);
    fseek(f, 0, SEEK_SET);
    unsigned char *data = malloc(size + 1);
    *len = fread(data, 1, size, f);
    data[*len] = '\0';
    fclose(f);
    return data;
}

int stub_exists(const char *name)
{
    size_t len;
    unsigned char *data = stub_read(name, &len);
    free(data);
    return data != NULL;
}

char *stub_value(const char *text, const char *key, char sep)
{
    size_t klen = strlen(key);
    for (const char *p = text; p && *p; ) {
        const char *end = p + strcspn(p, (char[]){ sep, '\r', '\n', '\0' });
        if ((size_t)(end - p) > klen && strncmp(p, key, klen) == 0 && p[klen] == '=')
            return strndup(p + klen + 1, end - p - klen - 1);
        p = *end ? end + 1 : end;
    }
    return NULL;
}

char *stub_driver(const char *connection)
{
    char *driver = stub_value(connection, "DriverName", ';');
    if (driver != NULL && *driver == '\0') {
        free(driver);
        driver = NULL;
    }
    return driver;
}

uintptr_t stub_connect(const char *connection, const char *input, char **option, int err)
{
    char *driver = stub_driver(connection ? connection : "");
    if (driver == NULL || !stub_exists(input)) {
        free(driver);
        return stub_fail(err);
    }
    free(*option);
    *option = driver;
    return (uintptr_t)calloc(1, 16);
}

uint32_t stub_option(const char *option, char *value, uint32_t max)
{
    if (option == NULL || strlen(option) >= max)
        return 0;
    strcpy(value, option);
    return (uint32_t)strlen(option);
}

unsigned stub_copy(const char *name, unsigned char *buf, unsigned len, int err)
{
    size_t size;
    unsigned char *data = stub_read(name, &size);
    if (data == NULL || (len != 0 && len < size)) {
        free(data);
        return stub_fail(err);
    }
    if (len != 0)
        memcpy(buf, data, size);
    free(data);
    return (unsigned)size;
}

int stub_fail(int err)
{
    SetLastError(err);
    return 0;
}
