/*
 * Stand-in for the camera driver camerain.dll. The picture it takes is camera.jpg in the input
 * folder; there is no window to preview into, so preview and stop only check the handle. A close
 * of a handle that it did not open fails.
 */
#include <stdint.h>
#include <stdlib.h>
#include "input.h"

static char *driver;
static uintptr_t opened;

uintptr_t CameraOpen(const char *connection, const char *key)
{
    uintptr_t camera = stub_connect(connection, "camera.jpg", &driver, 9);
    opened = camera ? camera : opened;
    return camera;
}

uint32_t CameraClose(uintptr_t camera)
{
    if (camera == 0 || camera != opened)
        return stub_fail(1);
    free((void *)camera);
    opened = 0;
    return 1;
}

uint32_t CameraPreview(uintptr_t camera, uint32_t parent)
{
    return camera != 0 ? 1 : stub_fail(1);
}

int32_t CameraStop(uintptr_t camera)
{
    return camera != 0 ? 1 : stub_fail(1);
}

uint32_t CameraReadImage(uintptr_t camera, unsigned char *data, uint32_t length)
{
    return stub_copy("camera.jpg", data, length, 1);
}
