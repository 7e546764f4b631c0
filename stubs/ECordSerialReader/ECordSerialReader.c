/* Stand-in for ECordSerialReader.dll, the native library through which the eCord reader (SMDIECordReader
 * RemoteECord) reads a column's memory chip (eCord) on a serial port. Mono maps the DLL's name
 * to this library (libECordSerialReader.so) by the dllmap in the reader's .exe.config.
 *
 * The port "COMn" is the file $ECORD_PORT_DIR/COMn, or /dev/ttyS<n-1> when ECORD_PORT_DIR is
 * not set. It holds the simulated chip: a file, or a terminal (serial device, pseudo-terminal)
 * that answers the request line "READ" with it. The chip is three XML documents one after the
 * other: <ManufacturingData>, <SummaryData> and <SampleSetHistory>. Results are Win32 BOOLs.
 * Build: cc -shared -fPIC -o libECordSerialReader.so ECordSerialReader.c
 */
#include <fcntl.h>
#include <poll.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <termios.h>
#include <unistd.h>

#define CHIP_MAX 65536

/* What the last InitializeECord read from the port, NUL-terminated. */
static char chip[CHIP_MAX + 1];

/* Reads the chip on the port; false when the port cannot be opened or holds no chip. */
int InitializeECord(const char *portName)
{
    char path[4096];
    const char *dir = getenv("ECORD_PORT_DIR");
    int fd, n, len = 0;
    struct termios raw;
    struct pollfd ready;

    chip[0] = 0;
    if (portName == NULL || strncasecmp(portName, "COM", 3) != 0)
        return 0;
    if (dir != NULL)
        snprintf(path, sizeof path, "%s/%s", dir, portName);
    else
        snprintf(path, sizeof path, "/dev/ttyS%d", atoi(portName + 3) - 1);
    fd = open(path, O_RDWR | O_NOCTTY);
    if (fd < 0)
        fd = open(path, O_RDONLY | O_NOCTTY);
    if (fd < 0)
        return 0;
    if (isatty(fd))
    {
        tcgetattr(fd, &raw);
        cfmakeraw(&raw);
        tcsetattr(fd, TCSANOW, &raw);
        if (write(fd, "READ\r\n", 6) != 6)
        {
            close(fd);
            return 0;
        }
    }
    /* A file ends; a terminal has sent the whole chip once it stays quiet for a second. */
    ready.fd = fd;
    ready.events = POLLIN;
    while (len < CHIP_MAX && poll(&ready, 1, 1000) > 0 && (n = read(fd, chip + len, CHIP_MAX - len)) > 0)
        len += n;
    close(fd);
    chip[len < CHIP_MAX ? len : 0] = 0;
    return strstr(chip, "<ManufacturingData") != NULL;
}

/* The element <name ...>...</name> of the chip and its length; NULL when the chip has none. */
static const char *Section(const char *name, int *size)
{
    char start[64], end[64];
    const char *from, *to;

    snprintf(start, sizeof start, "<%s", name);
    snprintf(end, sizeof end, "</%s>", name);
    from = strstr(chip, start);
    to = from != NULL ? strstr(from, end) : NULL;
    if (to == NULL)
        return NULL;
    *size = (int)(to - from + strlen(end));
    return from;
}

/* Copies an element into the caller's buffer of *maxSize chars; on success *maxSize is its length. */
static int Copy(const char *name, char *xmlOut, int *maxSize)
{
    int size;
    const char *data = Section(name, &size);

    if (*maxSize > 0)
        xmlOut[0] = 0;
    if (data == NULL)
        return 0;
    if (size >= *maxSize)
    {
        *maxSize = size + 1;
        return 0;
    }
    memcpy(xmlOut, data, size);
    xmlOut[size] = 0;
    *maxSize = size;
    return 1;
}

int ReadManufacturingData(char *xmlOut, int *maxSize) { return Copy("ManufacturingData", xmlOut, maxSize); }
int ReadSummaryData(char *xmlOut, int *maxSize) { return Copy("SummaryData", xmlOut, maxSize); }
int ReadSampleSetHistory(char *xmlOut, int *maxSize) { return Copy("SampleSetHistory", xmlOut, maxSize); }

static void Put16(FILE *file, unsigned value)
{
    fputc(value & 0xFF, file);
    fputc((value >> 8) & 0xFF, file);
}

static void Put32(FILE *file, unsigned value)
{
    Put16(file, value & 0xFFFF);
    Put16(file, value >> 16);
}

/* Writes the chip's manufacturing data file: a zip archive holding ManufacturingData.xml, stored. */
int SaveColumnManufacturingData(const char *pathName)
{
    static const char entry[] = "ManufacturingData.xml";
    const unsigned nameLength = sizeof entry - 1;
    unsigned crc = 0xFFFFFFFF;
    int size, i, bit;
    const char *data = Section("ManufacturingData", &size);
    FILE *file;

    if (data == NULL || (file = fopen(pathName, "wb")) == NULL)
        return 0;
    for (i = 0; i < size; i++)
    {
        crc ^= (unsigned char)data[i];
        for (bit = 0; bit < 8; bit++)
            crc = (crc & 1) ? (crc >> 1) ^ 0xEDB88320 : crc >> 1;
    }
    crc = ~crc;
    /* Local header, name, data. */
    Put32(file, 0x04034b50); Put16(file, 10); Put16(file, 0); Put16(file, 0); Put32(file, 0);
    Put32(file, crc); Put32(file, size); Put32(file, size); Put16(file, nameLength); Put16(file, 0);
    fwrite(entry, 1, nameLength, file);
    fwrite(data, 1, size, file);
    /* Central directory entry. */
    Put32(file, 0x02014b50); Put16(file, 20); Put16(file, 10); Put16(file, 0); Put16(file, 0); Put32(file, 0);
    Put32(file, crc); Put32(file, size); Put32(file, size); Put16(file, nameLength); Put16(file, 0);
    Put16(file, 0); Put16(file, 0); Put16(file, 0); Put32(file, 0); Put32(file, 0);
    fwrite(entry, 1, nameLength, file);
    /* End of central directory. */
    Put32(file, 0x06054b50); Put16(file, 0); Put16(file, 0); Put16(file, 1); Put16(file, 1);
    Put32(file, 46 + nameLength); Put32(file, 30 + nameLength + size); Put16(file, 0);
    return fclose(file) == 0;
}
