/*
 * Stand-in for Windows and for one robot arm, so that CalbeNo runs under Mono on Linux.
 * It is not the real Windows API nor the arm's firmware: it holds only the calls that
 * CalbeNo makes, built as libuser32.so, libhid.so, libkernel32.so and libcfgmgr32.so (one
 * library under four names, sharing one arm), which Mono loads through LD_LIBRARY_PATH.
 *
 * The arm is one present HID device with vendor id 0x16C0 and product id 0x05DF. Its output
 * report keeps the targets, speeds and flags (see DeviceConnection.cs for the layouts); on each
 * report every motor moves toward its target at its speed for the time passed since the last
 * report, stopping on the target, and not while paused; reset-home makes the current position
 * the new zero. While the environment variable CALBENO_ROBOT_UNPLUGGED is set, no arm is
 * present and calls on an open device fail.
 */
#include <math.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include <time.h>

#define MOTORS 4
#define OUTPUT_REPORT_LENGTH 34
#define INPUT_REPORT_LENGTH 17
#define PAUSED_FLAG 0x01
#define RESET_HOME_POSITION_FLAG 0x02
#define FIRST_HANDLE 0x100
#define MAX_HANDLES 64
#define CR_SUCCESS 0x00
#define CR_BUFFER_SMALL 0x1A

typedef struct { uint32_t data1; uint16_t data2, data3; uint8_t data4[8]; } GUID;
typedef struct { uint32_t size; uint16_t vendor_id, product_id, version_number; } HIDD_ATTRIBUTES;

static const GUID hid_guid = { 0x4d1e55b2, 0xf16f, 0x11cf, { 0x88, 0xcb, 0x00, 0x11, 0x11, 0x00, 0x00, 0x30 } };
static const char arm_path[] = "\\\\?\\hid#vid_16c0&pid_05df#1#{4d1e55b2-f16f-11cf-88cb-001111000030}";

static unsigned char open_handles[MAX_HANDLES];
static double current[MOTORS], target[MOTORS], speed[MOTORS];
static int paused = 1;
static double last_time = -1;

static int unplugged(void) { return getenv("CALBENO_ROBOT_UNPLUGGED") != NULL; }

static int arm_handle(intptr_t handle)
{
    return !unplugged() && handle >= FIRST_HANDLE && handle < FIRST_HANDLE + MAX_HANDLES
        && open_handles[handle - FIRST_HANDLE];
}

static double now(void)
{
    struct timespec ts;
    clock_gettime(CLOCK_MONOTONIC, &ts);
    return ts.tv_sec + ts.tv_nsec / 1e9;
}

/* Moves each motor toward its target for the time passed since the last call. */
static void advance(void)
{
    double time = now(), elapsed = last_time < 0 ? 0 : time - last_time;
    last_time = time;
    for (int i = 0; i < MOTORS && !paused; i++) {
        double step = fabs(speed[i]) * elapsed, distance = target[i] - current[i];
        current[i] = fabs(distance) <= step ? target[i] : current[i] + (distance > 0 ? step : -step);
    }
}

static int32_t read_int32(const uint8_t *bytes) { int32_t value; memcpy(&value, bytes, 4); return value; }

/* user32 */
void *RegisterDeviceNotificationW(void *recipient, void *filter, uint32_t flags) { return (void *)1; }
int UnregisterDeviceNotification(void *handle) { return 1; }

/* cfgmgr32: the device interface list holds the arm's path while it is plugged in. */
static uint32_t list_length(const GUID *class_guid)
{
    return unplugged() || memcmp(class_guid, &hid_guid, sizeof hid_guid) != 0 ? 1 : sizeof arm_path + 1;
}

uint32_t CM_Get_Device_Interface_List_SizeW(uint32_t *length, const GUID *class_guid, void *device_id, uint32_t flags)
{
    *length = list_length(class_guid);
    return CR_SUCCESS;
}

uint32_t CM_Get_Device_Interface_ListW(const GUID *class_guid, void *device_id, uint16_t *buffer, uint32_t length, uint32_t flags)
{
    uint32_t needed = list_length(class_guid);
    if (length < needed)
        return CR_BUFFER_SMALL;
    for (uint32_t i = 0; i < needed; i++)
        buffer[i] = i + 2 < needed ? (uint16_t)arm_path[i] : 0;
    return CR_SUCCESS;
}

/* kernel32 */
intptr_t CreateFileW(const uint16_t *name, uint32_t access, uint32_t share, void *security, uint32_t disposition, uint32_t attributes, void *template_file)
{
    size_t i = 0;
    while (arm_path[i] && name[i] == (uint16_t)arm_path[i])
        i++;
    if (unplugged() || arm_path[i] || name[i])
        return -1;
    for (int h = 0; h < MAX_HANDLES; h++)
        if (!open_handles[h]) {
            open_handles[h] = 1;
            return FIRST_HANDLE + h;
        }
    return -1;
}

int CloseHandle(intptr_t handle)
{
    if (handle < FIRST_HANDLE || handle >= FIRST_HANDLE + MAX_HANDLES || !open_handles[handle - FIRST_HANDLE])
        return 0;
    open_handles[handle - FIRST_HANDLE] = 0;
    return 1;
}

/* hid */
void HidD_GetHidGuid(GUID *guid) { *guid = hid_guid; }

int HidD_GetAttributes(intptr_t handle, HIDD_ATTRIBUTES *attributes)
{
    if (!arm_handle(handle))
        return 0;
    attributes->vendor_id = 0x16C0;
    attributes->product_id = 0x05DF;
    attributes->version_number = 1;
    return 1;
}

int HidD_SetOutputReport(intptr_t handle, const uint8_t *report, uint32_t length)
{
    if (!arm_handle(handle) || length != OUTPUT_REPORT_LENGTH)
        return 0;
    advance();
    for (int i = 0; i < MOTORS; i++) {
        target[i] = read_int32(report + 1 + 4 * i);
        speed[i] = read_int32(report + 17 + 4 * i);
    }
    paused = (report[33] & PAUSED_FLAG) != 0;
    if (report[33] & RESET_HOME_POSITION_FLAG)
        memset(current, 0, sizeof current);
    return 1;
}

int HidD_GetInputReport(intptr_t handle, uint8_t *report, uint32_t length)
{
    if (!arm_handle(handle) || length != INPUT_REPORT_LENGTH)
        return 0;
    advance();
    report[0] = 0;
    for (int i = 0; i < MOTORS; i++) {
        int32_t steps = (int32_t)lround(current[i]);
        memcpy(report + 1 + 4 * i, &steps, 4);
    }
    return 1;
}
