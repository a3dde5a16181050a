/* Stand-in for the Windows KERNEL32 function that the library calls through DllImport("KERNEL32").
 * Built into libKERNEL32.so beside the assemblies. */
#define _GNU_SOURCE
#include <langinfo.h>
#include <locale.h>
#include <stdint.h>

#define LOCALE_IFIRSTDAYOFWEEK 4108

/* Answers LOCALE_IFIRSTDAYOFWEEK with the user's locale's first weekday as one digit,
 * "0" for Monday to "6" for Sunday; any other request gets 0 (failure). */
int32_t GetLocaleInfoA(uint32_t locale, uint32_t lcType, char *data, int32_t size)
{
    if (lcType != LOCALE_IFIRSTDAYOFWEEK || size < 2) return 0;
    locale_t loc = newlocale(LC_TIME_MASK, "", (locale_t)0);
    if (loc == (locale_t)0) loc = newlocale(LC_TIME_MASK, "C", (locale_t)0);
    /* glibc counts the first weekday (1-7) from the week's reference day, a Sunday (19971130)
     * or a Monday (19971201). */
    union { const char *s; uint32_t word; } ref;
    ref.s = nl_langinfo_l(_NL_TIME_WEEK_1STDAY, loc);
    int first = nl_langinfo_l(_NL_TIME_FIRST_WEEKDAY, loc)[0];
    freelocale(loc);
    int sunday0 = ((ref.word == 19971201 ? 1 : 0) + first - 1) % 7; /* 0 = Sunday */
    data[0] = (char)('0' + (sunday0 + 6) % 7);
    data[1] = 0;
    return 2;
}
