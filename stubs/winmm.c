/*
 * Stand-in for Windows' winmm.dll, built as libwinmm.so beside the program where the OS is not
 * Windows (Mono loads it from the exe's folder). It stands in for the sound device behind the MCI
 * string interface (mciSendString) with the commands that Player sends, and makes no sound.
 * The length is read from the file itself (WAV header, MP3 frame headers, WMA's ASF header); the
 * position runs with the clock while playing. A play with notify posts MM_MCINOTIFY to its window
 * through PostMessage (stubs/user32.c) when it ends, or at once when it is cut short.
 */
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <pthread.h>
#include <time.h>
#include <unistd.h>

int PostMessage(uintptr_t hwnd, unsigned int msg, intptr_t wParam, intptr_t lParam);

#define MM_MCINOTIFY 0x3B9
#define MCI_NOTIFY_SUCCESSFUL 1
#define MCI_NOTIFY_SUPERSEDED 2
#define MCI_NOTIFY_ABORTED 4

#define MCIERR_INVALID_DEVICE_ID 257
#define MCIERR_UNRECOGNIZED_KEYWORD 259
#define MCIERR_UNRECOGNIZED_COMMAND 261
#define MCIERR_FILE_NOT_FOUND 275
#define MCIERR_OUTOFRANGE 282
#define MCIERR_DUPLICATE_ALIAS 289
#define MCIERR_INVALID_FILE 296
#define MCIERR_CANNOT_LOAD_DRIVER 266

enum { STOPPED, PLAYING, PAUSED };

typedef struct {
	int used;
	char alias[128];
	uint64_t length;    /* ms */
	int mode;
	uint64_t position;  /* ms, at the moment playback started */
	uint64_t started;   /* clock, ms */
	int repeat;
	uintptr_t notifyWindow;
} Device;

#define MAX_DEVICES 32
static Device devices[MAX_DEVICES];
static pthread_mutex_t lock = PTHREAD_MUTEX_INITIALIZER;
static pthread_once_t watcherOnce = PTHREAD_ONCE_INIT;

static uint64_t Now(void)
{
	struct timespec ts;
	clock_gettime(CLOCK_MONOTONIC, &ts);
	return (uint64_t)ts.tv_sec * 1000 + ts.tv_nsec / 1000000;
}

static void Notify(Device *device, int flag)
{
	if (device->notifyWindow != 0) {
		PostMessage(device->notifyWindow, MM_MCINOTIFY, flag, device - devices + 1);
		device->notifyWindow = 0;
	}
}

/* Brings the position up to the clock and ends a play that has reached its end */
static uint64_t Position(Device *device)
{
	if (device->mode != PLAYING)
		return device->position;
	uint64_t position = device->position + (Now() - device->started);
	if (device->repeat)
		return device->length ? position % device->length : 0;
	if (position < device->length)
		return position;
	device->mode = STOPPED;
	device->position = device->length;
	Notify(device, MCI_NOTIFY_SUCCESSFUL);
	return device->length;
}

static void *Watch(void *unused)
{
	for (;;) {
		pthread_mutex_lock(&lock);
		for (int i = 0; i < MAX_DEVICES; i++)
			if (devices[i].used)
				Position(&devices[i]);
		pthread_mutex_unlock(&lock);
		usleep(10000);
	}
	return NULL;
}

static void StartWatcher(void)
{
	pthread_t thread;
	pthread_create(&thread, NULL, Watch, NULL);
	pthread_detach(thread);
}

/* ---- lengths read from the files ---- */

static uint32_t Le32(const unsigned char *p) { return p[0] | p[1] << 8 | p[2] << 16 | (uint32_t)p[3] << 24; }
static uint64_t Le64(const unsigned char *p) { return Le32(p) | (uint64_t)Le32(p + 4) << 32; }

static int64_t WavLength(const unsigned char *data, size_t size)
{
	uint32_t bytesPerSecond = 0;
	for (size_t at = 12; at + 8 <= size;) {
		uint32_t chunkSize = Le32(data + at + 4);
		if (memcmp(data + at, "fmt ", 4) == 0 && at + 20 <= size)
			bytesPerSecond = Le32(data + at + 16);
		else if (memcmp(data + at, "data", 4) == 0 && bytesPerSecond != 0) {
			if (chunkSize > size - at - 8)
				chunkSize = size - at - 8;
			return (int64_t)chunkSize * 1000 / bytesPerSecond;
		}
		at += 8 + (uint64_t)chunkSize + (chunkSize & 1);
	}
	return -1;
}

static const unsigned char asfHeader[16] = { 0x30, 0x26, 0xB2, 0x75, 0x8E, 0x66, 0xCF, 0x11, 0xA6, 0xD9, 0x00, 0xAA, 0x00, 0x62, 0xCE, 0x6C };
static const unsigned char asfFileProperties[16] = { 0xA1, 0xDC, 0xAB, 0x8C, 0x47, 0xA9, 0xCF, 0x11, 0x8E, 0xE4, 0x00, 0xC0, 0x0C, 0x20, 0x53, 0x65 };

static int64_t WmaLength(const unsigned char *data, size_t size)
{
	for (size_t at = 30; at + 24 <= size;) {
		uint64_t objectSize = Le64(data + at + 16);
		if (memcmp(data + at, asfFileProperties, 16) == 0 && at + 88 <= size) {
			uint64_t playDuration = Le64(data + at + 64);  /* 100 ns */
			uint64_t preroll = Le64(data + at + 80);       /* ms */
			int64_t length = (int64_t)(playDuration / 10000) - (int64_t)preroll;
			return length < 0 ? 0 : length;
		}
		if (objectSize < 24)
			break;
		at += objectSize;
	}
	return -1;
}

/* Length of the MPEG audio frame at p in bytes, and its duration in microseconds; 0 if no frame */
static size_t Mp3Frame(const unsigned char *p, uint64_t *micros)
{
	static const int bitrates[2][3][15] = {
		{ { 0, 32, 64, 96, 128, 160, 192, 224, 256, 288, 320, 352, 384, 416, 448 },
		  { 0, 32, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320, 384 },
		  { 0, 32, 40, 48, 56, 64, 80, 96, 112, 128, 160, 192, 224, 256, 320 } },
		{ { 0, 32, 48, 56, 64, 80, 96, 112, 128, 144, 160, 176, 192, 224, 256 },
		  { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 },
		  { 0, 8, 16, 24, 32, 40, 48, 56, 64, 80, 96, 112, 128, 144, 160 } } };
	static const int sampleRates[3] = { 44100, 48000, 32000 };
	if (p[0] != 0xFF || (p[1] & 0xE0) != 0xE0)
		return 0;
	int version = (p[1] >> 3) & 3;      /* 0: 2.5, 2: 2, 3: 1 */
	int layer = 4 - ((p[1] >> 1) & 3);  /* 1, 2, 3 */
	int bitrateIndex = p[2] >> 4;
	int rateIndex = (p[2] >> 2) & 3;
	int padding = (p[2] >> 1) & 1;
	if (version == 1 || layer == 4 || bitrateIndex == 0 || bitrateIndex == 15 || rateIndex == 3)
		return 0;
	int mpeg1 = version == 3;
	int bitrate = bitrates[mpeg1 ? 0 : 1][layer - 1][bitrateIndex] * 1000;
	int rate = sampleRates[rateIndex] >> (mpeg1 ? 0 : version == 2 ? 1 : 2);
	int samples = layer == 1 ? 384 : (layer == 3 && !mpeg1) ? 576 : 1152;
	*micros = (uint64_t)samples * 1000000 / rate;
	if (layer == 1)
		return (12 * bitrate / rate + padding) * 4;
	return samples / 8 * bitrate / rate + padding;
}

static int64_t Mp3Length(const unsigned char *data, size_t size)
{
	size_t at = 0;
	if (size >= 10 && memcmp(data, "ID3", 3) == 0)
		at = 10 + ((data[6] & 0x7F) << 21 | (data[7] & 0x7F) << 14 | (data[8] & 0x7F) << 7 | (data[9] & 0x7F))
			+ ((data[5] & 0x10) ? 10 : 0);
	uint64_t total = 0, micros, next;
	int frames = 0;
	for (; at + 4 <= size; at++) {
		size_t frameSize = Mp3Frame(data + at, &micros);
		if (frameSize == 0)
			continue;
		/* a frame counts when it ends the file or another frame follows it */
		if (frames == 0 && at + frameSize != size && (at + frameSize + 4 > size || Mp3Frame(data + at + frameSize, &next) == 0))
			continue;
		total += micros;
		frames++;
		at += frameSize - 1;
	}
	return frames ? (int64_t)(total / 1000) : -1;
}

/* Length in ms; -1 when the file is not a sound file that can be read */
static int64_t AudioLength(const char *path, int *missing)
{
	FILE *file = fopen(path, "rb");
	*missing = file == NULL;
	if (file == NULL)
		return -1;
	fseek(file, 0, SEEK_END);
	long size = ftell(file);
	fseek(file, 0, SEEK_SET);
	unsigned char *data = malloc(size > 0 ? size : 1);
	int64_t length = -1;
	if (data != NULL && size > 0 && fread(data, 1, size, file) == (size_t)size) {
		if (size >= 12 && memcmp(data, "RIFF", 4) == 0 && memcmp(data + 8, "WAVE", 4) == 0)
			length = WavLength(data, size);
		else if (size >= 30 && memcmp(data, asfHeader, 16) == 0)
			length = WmaLength(data, size);
		else
			length = Mp3Length(data, size);
	}
	free(data);
	fclose(file);
	return length;
}

/* ---- the command strings ---- */

#define MAX_WORDS 16

/* Splits the command into words; a word in double quotes may hold spaces */
static int Split(char *command, char **words)
{
	int count = 0;
	char *p = command;
	while (count < MAX_WORDS) {
		while (*p == ' ' || *p == '\t')
			p++;
		if (*p == 0)
			break;
		if (*p == '"') {
			words[count++] = ++p;
			while (*p && *p != '"')
				p++;
		}
		else {
			words[count++] = p;
			while (*p && *p != ' ' && *p != '\t')
				p++;
		}
		if (*p)
			*p++ = 0;
	}
	return count;
}

static Device *Find(const char *alias)
{
	for (int i = 0; i < MAX_DEVICES; i++)
		if (devices[i].used && strcasecmp(devices[i].alias, alias) == 0)
			return &devices[i];
	return NULL;
}

static int Number(const char *word, uint64_t *value)
{
	char *end;
	if (word == NULL || *word < '0' || *word > '9')
		return 0;
	*value = strtoull(word, &end, 10);
	return *end == 0;
}

static int Reply(char *returnString, int returnLength, const char *text)
{
	if (returnString != NULL && returnLength > 0)
		snprintf(returnString, returnLength, "%s", text);
	return 0;
}

static int Open(char **words, int count)
{
	const char *alias = NULL;
	for (int i = 2; i < count; i++) {
		if (strcasecmp(words[i], "alias") == 0 && i + 1 < count)
			alias = words[++i];
		else if (strcasecmp(words[i], "type") == 0 && i + 1 < count)
			i++;
		else
			return MCIERR_UNRECOGNIZED_KEYWORD;
	}
	if (alias == NULL)
		alias = words[1];
	if (Find(alias) != NULL)
		return MCIERR_DUPLICATE_ALIAS;
	/* a Windows path: the backslash separates folders */
	for (char *p = words[1]; *p; p++)
		if (*p == '\\')
			*p = '/';
	int missing;
	int64_t length = AudioLength(words[1], &missing);
	if (length < 0)
		return missing ? MCIERR_FILE_NOT_FOUND : MCIERR_INVALID_FILE;
	for (int i = 0; i < MAX_DEVICES; i++) {
		if (!devices[i].used) {
			memset(&devices[i], 0, sizeof(Device));
			devices[i].used = 1;
			snprintf(devices[i].alias, sizeof(devices[i].alias), "%s", alias);
			devices[i].length = length;
			return 0;
		}
	}
	return MCIERR_CANNOT_LOAD_DRIVER;
}

static int Play(Device *device, uint64_t from, char **words, int count, uintptr_t window)
{
	int repeat = 0, notify = 0;
	for (int i = 2; i < count; i++) {
		if (strcasecmp(words[i], "from") == 0 && i + 1 < count) {
			if (!Number(words[++i], &from))
				return MCIERR_OUTOFRANGE;
		}
		else if (strcasecmp(words[i], "repeat") == 0)
			repeat = 1;
		else if (strcasecmp(words[i], "notify") == 0)
			notify = 1;
		else
			return MCIERR_UNRECOGNIZED_KEYWORD;
	}
	if (from > device->length)
		return MCIERR_OUTOFRANGE;
	if (notify) {
		Notify(device, MCI_NOTIFY_SUPERSEDED);
		device->notifyWindow = window;
		pthread_once(&watcherOnce, StartWatcher);
	}
	if (from == device->length && !repeat)
		from = 0;
	device->position = from;
	device->repeat = repeat;
	device->started = Now();
	device->mode = PLAYING;
	return 0;
}

static int Command(char **words, int count, char *returnString, int returnLength, uintptr_t window)
{
	const char *verb = words[0];
	if (strcasecmp(verb, "open") == 0)
		return count < 2 ? MCIERR_UNRECOGNIZED_KEYWORD : Open(words, count);
	Device *device = count < 2 ? NULL : Find(words[1]);
	if (device == NULL)
		return MCIERR_INVALID_DEVICE_ID;
	uint64_t position = Position(device), value;
	char text[32];

	if (strcasecmp(verb, "play") == 0)
		return Play(device, position, words, count, window);
	if (strcasecmp(verb, "pause") == 0) {
		if (device->mode == PLAYING) {
			device->position = position;
			device->mode = PAUSED;
		}
		return 0;
	}
	if (strcasecmp(verb, "stop") == 0 || strcasecmp(verb, "seek") == 0 || strcasecmp(verb, "close") == 0) {
		Notify(device, MCI_NOTIFY_ABORTED);
		if (strcasecmp(verb, "close") == 0) {
			device->used = 0;
			return 0;
		}
		device->position = position;
		device->mode = STOPPED;
		if (strcasecmp(verb, "stop") == 0)
			return 0;
		if (count == 4 && strcasecmp(words[2], "to") == 0 && strcasecmp(words[3], "start") == 0)
			device->position = 0;
		else if (count == 4 && strcasecmp(words[2], "to") == 0 && Number(words[3], &value) && value <= device->length)
			device->position = value;
		else
			return MCIERR_OUTOFRANGE;
		return 0;
	}
	if (strcasecmp(verb, "set") == 0)
		return 0;
	if (strcasecmp(verb, "setaudio") == 0) {
		if (count == 5 && strcasecmp(words[2], "volume") == 0 && strcasecmp(words[3], "to") == 0 && Number(words[4], &value))
			return value <= 1000 ? 0 : MCIERR_OUTOFRANGE;
		return MCIERR_UNRECOGNIZED_KEYWORD;
	}
	if (strcasecmp(verb, "status") == 0 && count == 3) {
		if (strcasecmp(words[2], "mode") == 0)
			return Reply(returnString, returnLength, device->mode == PLAYING ? "playing" : device->mode == PAUSED ? "paused" : "stopped");
		if (strcasecmp(words[2], "length") == 0)
			value = device->length;
		else if (strcasecmp(words[2], "position") == 0)
			value = position;
		else
			return MCIERR_UNRECOGNIZED_KEYWORD;
		snprintf(text, sizeof(text), "%llu", (unsigned long long)value);
		return Reply(returnString, returnLength, text);
	}
	return MCIERR_UNRECOGNIZED_COMMAND;
}

int mciSendString(const char *command, char *returnString, int returnLength, uintptr_t window)
{
	char copy[1024];
	char *words[MAX_WORDS];
	if (command == NULL || strlen(command) >= sizeof(copy))
		return MCIERR_UNRECOGNIZED_COMMAND;
	strcpy(copy, command);
	Reply(returnString, returnLength, "");
	int count = Split(copy, words);
	if (count == 0)
		return MCIERR_UNRECOGNIZED_COMMAND;
	pthread_mutex_lock(&lock);
	int error = Command(words, count, returnString, returnLength, window);
	pthread_mutex_unlock(&lock);
	return error;
}
