/*
 * Stand-in for urlmon's ObtainUserAgentString, built as liburlmon.so: the user agent comes from
 * QB_USER_AGENT ("" when unset), at most size-1 bytes of it.
 */
#include <stdlib.h>
#include <string.h>

int ObtainUserAgentString(unsigned int option, char *buffer, unsigned int *size)
{
    const char *agent = getenv("QB_USER_AGENT");
    size_t count = agent ? strlen(agent) : 0;

    if (*size == 0)
        return 0;
    if (count > *size - 1)
        count = *size - 1;
    memcpy(buffer, agent ? agent : "", count);
    buffer[count] = '\0';
    return 1;
}
