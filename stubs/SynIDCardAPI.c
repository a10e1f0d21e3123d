/*
 * Stand-in for the port ID-card reader SynIDCardAPI.dll: finding the reader, opening and closing
 * its port and Syn_ReadMsg. The reader sits on port 1 when idcard.txt is in the input folder; the
 * card's fields are its "key=value" lines under the IDCardData field names (Name=...), and the
 * photo file is photo.jpg there. Calls return 0 on success.
 */
#include <stddef.h>
#include <stdint.h>
#include <stdlib.h>
#include <string.h>
#include "input.h"

#define READER_PORT 1

struct idcarddata {
    char Name[32], Sex[8], Nation[20], Born[20], Address[80], IDCardNo[40], GrantDept[40],
        UserLifeBegin[20], UserLifeEnd[20], PhotoFileName[260];
};
static const struct { const char *name; size_t offset, size; } fields[] = {
#define FIELD(f) { #f, offsetof(struct idcarddata, f), sizeof(((struct idcarddata *)0)->f) }
    FIELD(Name), FIELD(Sex), FIELD(Nation), FIELD(Born), FIELD(Address), FIELD(IDCardNo),
    FIELD(GrantDept), FIELD(UserLifeBegin), FIELD(UserLifeEnd),
};
static int port_open;

int32_t Syn_FindReader(void)
{
    return stub_exists("idcard.txt") ? READER_PORT : 0;
}

int32_t Syn_OpenPort(int32_t port)
{
    if (port != READER_PORT || !stub_exists("idcard.txt"))
        return -1;
    port_open = 1;
    return 0;
}

int32_t Syn_ClosePort(int32_t port)
{
    if (port != READER_PORT || !port_open)
        return -1;
    port_open = 0;
    return 0;
}

/* With iIfOpen set the call opens and closes the port itself. */
int32_t Syn_ReadMsg(int32_t port, int32_t if_open, struct idcarddata *data)
{
    if (if_open ? Syn_OpenPort(port) != 0 : port != READER_PORT || !port_open)
        return -1;
    size_t len;
    char *text = (char *)stub_read("idcard.txt", &len);
    memset(data, 0, sizeof(*data));
    for (size_t i = 0; text && i < sizeof(fields) / sizeof(fields[0]); i++) {
        char *value = stub_value(text, fields[i].name, '\n');
        if (value != NULL)
            strncpy((char *)data + fields[i].offset, value, fields[i].size - 1);
        free(value);
    }
    char *photo = stub_exists("photo.jpg") ? stub_path("photo.jpg") : NULL;
    if (photo != NULL)
        strncpy(data->PhotoFileName, photo, sizeof(data->PhotoFileName) - 1);
    free(photo);
    int result = text != NULL ? 0 : -1;
    free(text);
    if (if_open)
        Syn_ClosePort(port);
    return result;
}
