/*
 * Stand-in for the card reader driver cardin.dll. The cards it sees are the lines of card.txt in
 * the input folder: a card number, then optionally a space and the variety letter (VarietyEnum,
 * 'D' when left out); each CardRead takes the next line. It can't post the reader's window
 * message: the host hands that to Device.PreFilterMessage.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include "input.h"

struct card { int next; };
static char *option;   /* the driver named at the last open, as CardOption reports it */

uintptr_t CardOpen(const char *connection, const char *key)
{
    return stub_connect(connection, "card.txt", &option, -2);
}

uint32_t CardClose(uintptr_t handle)
{
    free((struct card *)handle);
    return 1;
}

uint32_t CardRead(uintptr_t handle, char *card, uint32_t *variety, char *signature)
{
    struct card *c = (struct card *)handle;
    size_t len;
    char *text = (char *)stub_read("card.txt", &len);
    char *line = text;
    for (int i = 0; line != NULL && i < c->next; i++) {
        line = strchr(line, '\n');
        if (line != NULL)
            line++;
    }
    char number[16], type = 'D';
    if (line == NULL || sscanf(line, "%15s%*[ \t]%c", number, &type) < 1) {
        free(text);
        return stub_fail(-5);
    }
    c->next++;
    strcpy(card, number);
    *variety = (uint32_t)type;
    signature[0] = '\0';
    free(text);
    return 1;
}

uint32_t CardOption(uint32_t id, char *value, uint32_t max)
{
    return stub_option(option, value, max);
}
