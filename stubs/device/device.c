/*
 * device.c - stands in for the iOS app's native side, which the Unity scripts
 * bind with [DllImport("__Internal")]; a .NET host maps "__Internal" to this
 * shared library.  The "device" is a folder (IOS_DEVICE_DIR, default ./device)
 * with one subfolder per video source (app, camera, video, download); loader
 * replies go through the function registered with UnitySetSendMessage (the
 * app's UnitySendMessage); downloads come from CONTENT_SERVER (http://host:port).
 * Everything runs on the host's main thread and callbacks are called directly.
 *
 * Build: gcc -shared -fPIC -O2 -Wall -Wextra -o libiosdevice.so device.c
 */
#define _XOPEN_SOURCE 700
#include <dirent.h>
#include <netdb.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>
#include <sys/socket.h>
#include <sys/stat.h>
#include <sys/statvfs.h>
#include <sys/time.h>
#include <time.h>
#include <unistd.h>

#define DIR_LEN 1024
#define PATH_LEN 4096
#define MAX_QUEUE 256
#define DOWNLOAD_STEP 0.01f     /* progress per poll: the app polls once a frame, 100 frames */

typedef void (*send_fn)(const char *obj, const char *method, const char *msg);
typedef void (*string_cb)(const char *s);

static const char *tag_dirs[5] = { NULL, "app", "camera", "video", "download" };
static const char *tag_objs[5] = { NULL, "_iOS_VIDEO_APP", "_iOS_VIDEO_CAMERA",
                                   "_iOS_VIDEO_VIDEO", "_iOS_VIDEO_DOWN" };
static const char *video_exts[] = { ".mp4", ".mov", ".wmv", ".avi", ".mpeg", ".mkv", NULL };

struct job { int vv, vf; char title[512]; };

static struct {
    int ready;
    char dir[DIR_LEN];             /* absolute device folder */
    send_fn send;
    float bright, volume;
    int menu_id, menu_status, network, knock_started;
    char **videos[5];              /* per tag: file names, sorted */
    int nvideos[5];
    int running, down_mode;        /* the download in progress, if running */
    struct job cur;
    float progress;
    struct job queue[MAX_QUEUE];   /* files waiting after the current one */
    int nqueue;
} st;

/* ---- state and small helpers -------------------------------------------- */

static const char *env(const char *name) {
    const char *v = getenv(name);
    return (v && *v) ? v : NULL;
}

static float clamp01(float v) { return v < 0.0f ? 0.0f : (v > 1.0f ? 1.0f : v); }

static void init_once(void) {
    if (st.ready)
        return;
    st.ready = 1;
    const char *d = env("IOS_DEVICE_DIR") ? env("IOS_DEVICE_DIR") : "./device";
    char cwd[DIR_LEN / 2];
    while (d[0] == '.' && d[1] == '/')
        d += 2;
    if (!realpath(d, st.dir)) {    /* the folder may not exist yet */
        if (d[0] == '/' || !getcwd(cwd, sizeof cwd))
            snprintf(st.dir, sizeof st.dir, "%s", d);
        else
            snprintf(st.dir, sizeof st.dir, "%s/%s", cwd, d);
    }
    st.bright = env("IOS_BRIGHT") ? clamp01((float)atof(env("IOS_BRIGHT"))) : 0.5f;
    st.volume = env("IOS_VOLUME") ? clamp01((float)atof(env("IOS_VOLUME"))) : 0.5f;
    st.menu_id = env("IOS_MENU_ID") ? atoi(env("IOS_MENU_ID")) : 0;
    st.menu_status = env("IOS_MENU_STATUS") ? atoi(env("IOS_MENU_STATUS")) : 0;
    st.network = env("IOS_NETWORK_TYPE") ? atoi(env("IOS_NETWORK_TYPE")) : 1;
}

static int has_video_ext(const char *name) {
    const char *dot = strrchr(name, '.');
    for (int i = 0; dot && video_exts[i]; i++)
        if (strcasecmp(dot, video_exts[i]) == 0)
            return 1;
    return 0;
}

static int file_exists(const char *path) {
    struct stat sb;
    return stat(path, &sb) == 0 && S_ISREG(sb.st_mode);
}

/* ---- simple exports ----------------------------------------------------- */

void UnitySetSendMessage(send_fn send) { init_once(); st.send = send; }
void iOS_requestForLibraryPath(string_cb cb) { init_once(); if (cb) cb(st.dir); }

void GetNativeDeviceID(string_cb cb) {
    if (cb)
        cb(env("IOS_DEVICE_ID") ? env("IOS_DEVICE_ID") : "ios-device-0001");
}

int GetMenuID(void) { init_once(); return st.menu_id; }
int GetMenuStatus(void) { init_once(); return st.menu_status; }
int GetNetworkType(void) { init_once(); return st.network; }
void SetNetworkType(int type) { init_once(); st.network = type; }

float GetLocalSizeGB(void) {
    struct statvfs vfs;
    init_once();
    if (statvfs(st.dir, &vfs) != 0)
        return 0.0f;
    return (float)((double)vfs.f_bavail * vfs.f_frsize / (1024.0 * 1024.0 * 1024.0));
}

float iOS_requestCurrentBright(void) { init_once(); return st.bright; }
void iOS_requestChangeBright(float value) { init_once(); st.bright = clamp01(value); }
float iOS_requestCurrentVolume(void) { init_once(); return st.volume; }
void iOS_requestChangeVolume(float value) { init_once(); st.volume = clamp01(value); }
void iOS_startDetectKnock(void) { init_once(); st.knock_started = 1; }

/* ---- video loaders ------------------------------------------------------ */

static void send_msg(int tag, const char *method, const char *msg) {
    if (st.send)
        st.send(tag_objs[tag], method, msg);
}

static int cmp_names(const void *a, const void *b) {
    return strcmp(*(char *const *)a, *(char *const *)b);
}

/* Rescan the tag's folder for video files, then report the count. */
void iOS_initPlugin(int tag) {
    char path[PATH_LEN], n[32];
    init_once();
    if (tag < 1 || tag > 4)
        return;
    for (int i = 0; i < st.nvideos[tag]; i++)
        free(st.videos[tag][i]);
    free(st.videos[tag]);
    st.videos[tag] = NULL;
    st.nvideos[tag] = 0;

    snprintf(path, sizeof path, "%s/%s", st.dir, tag_dirs[tag]);
    DIR *d = opendir(path);        /* a missing folder means no videos */
    struct dirent *e;
    while (d && (e = readdir(d)) != NULL) {
        if (e->d_name[0] == '.' || !has_video_ext(e->d_name))
            continue;
        st.videos[tag] = realloc(st.videos[tag], (st.nvideos[tag] + 1) * sizeof(char *));
        st.videos[tag][st.nvideos[tag]++] = strdup(e->d_name);
    }
    if (d)
        closedir(d);
    qsort(st.videos[tag], st.nvideos[tag], sizeof(char *), cmp_names);

    snprintf(n, sizeof n, "%d", st.nvideos[tag]);
    send_msg(tag, "SetNumberOfVideos", n);
    send_msg(tag, "FinishLoading", "INDEXING");
}

void iOS_requestReload(int tag) { iOS_initPlugin(tag); }

static uint64_t be(const unsigned char *b, int n) {
    uint64_t v = 0;
    for (int i = 0; i < n; i++)
        v = (v << 8) | b[i];
    return v;
}

/* Walk the MP4 boxes in [pos, end), descending into moov to read mvhd.
 * Returns the duration in seconds, or -1 if it cannot be found. */
static double mp4_seconds(FILE *f, uint64_t pos, uint64_t end) {
    unsigned char h[16], c[32];
    while (pos + 8 <= end) {
        if (fseeko(f, (off_t)pos, SEEK_SET) != 0 || fread(h, 1, 8, f) != 8)
            return -1;
        uint64_t size = be(h, 4), hdr = 8;
        if (size == 1) {                 /* a 64-bit size follows the type */
            if (fread(h + 8, 1, 8, f) != 8)
                return -1;
            size = be(h + 8, 8);
            hdr = 16;
        }
        if (size < hdr || size > end - pos)
            return -1;
        if (memcmp(h + 4, "moov", 4) == 0)
            return mp4_seconds(f, pos + hdr, pos + size);
        if (memcmp(h + 4, "mvhd", 4) == 0) {
            size_t want = size - hdr < sizeof c ? (size_t)(size - hdr) : sizeof c;
            if (want < 20 || fread(c, 1, want, f) != want || (c[0] == 1 && want < 32))
                return -1;
            uint64_t scale = c[0] == 1 ? be(c + 20, 4) : be(c + 12, 4);
            uint64_t dur = c[0] == 1 ? be(c + 24, 8) : be(c + 16, 4);
            return scale ? (double)dur / (double)scale : -1;
        }
        pos += size;
    }
    return -1;
}

static void play_time(const char *path, char *out, size_t n) {
    struct stat sb;
    FILE *f = fopen(path, "rb");
    double s = (f && fstat(fileno(f), &sb) == 0) ? mp4_seconds(f, 0, (uint64_t)sb.st_size) : -1;
    long secs = s >= 0 ? (long)s : 0;
    snprintf(out, n, "%02ld:%02ld:%02ld", secs / 3600, secs / 60 % 60, secs % 60);
    if (f)
        fclose(f);
}

/* Answer one per-video request: send `method` to the tag's loader with the
 * value it asks for.  Out-of-range indexes get no reply. */
static void reply(int tag, int index, const char *method) {
    char p[PATH_LEN], base[PATH_LEN], v[PATH_LEN + 8];
    struct stat sb;
    init_once();
    if (tag < 1 || tag > 4 || index < 0 || index >= st.nvideos[tag])
        return;
    snprintf(p, sizeof p, "%s/%s/%s", st.dir, tag_dirs[tag], st.videos[tag][index]);
    snprintf(base, sizeof base, "%s", p);
    *strrchr(base, '.') = '\0';          /* listed names all have an extension */

    if (!strcmp(method, "SetThumbImage")) {
        snprintf(v, sizeof v, "%s.jpg", base);
        if (!file_exists(v))
            snprintf(v, sizeof v, "%s.png", base);
        if (!file_exists(v))
            v[0] = '\0';
    } else if (!strcmp(method, "SetVideoName")) {
        snprintf(v, sizeof v, "%s", strrchr(base, '/') + 1);
    } else if (!strcmp(method, "SetPlayTime")) {
        play_time(p, v, sizeof v);
    } else if (!strcmp(method, "SetVideoSize")) {
        snprintf(v, sizeof v, "%lld", stat(p, &sb) == 0 ? (long long)sb.st_size : 0LL);
    } else if (!strcmp(method, "SetVideoDRM")) {
        snprintf(v, sizeof v, "%s.drm", p);
        snprintf(v, sizeof v, "%s", file_exists(v) ? "1" : "0");
    } else {                             /* SetVideoPath, StartVideo */
        snprintf(v, sizeof v, "%s", p);
    }
    send_msg(tag, method, v);
}

void iOS_requestVideoPath(int tag, int index) { reply(tag, index, "SetVideoPath"); }
void iOS_requestVideoThumbPath(int tag, int index) { reply(tag, index, "SetThumbImage"); }
void iOS_requestVideoName(int tag, int index) { reply(tag, index, "SetVideoName"); }
void iOS_requestVideoPlayTime(int tag, int index) { reply(tag, index, "SetPlayTime"); }
void iOS_requestVideoSize(int tag, int index) { reply(tag, index, "SetVideoSize"); }
void iOS_requestVideoDRM(int tag, int index) { reply(tag, index, "SetVideoDRM"); }
void iOS_requestVideo(int tag, int index) { reply(tag, index, "StartVideo"); }
/* No loader has a receiver for the date, so nothing is sent. */
void iOS_requestVideoDate(int tag, int index) { (void)tag; (void)index; }

/* ---- downloads ---------------------------------------------------------- */

/* Look in download/ for a sidecar "<file>.idx" holding "<vv> <vf>" (-1
 * matches anything).  On a hit, copy the sidecar's path into `found`. */
static int find_downloaded(int vv, int vf, char *found, size_t n) {
    char dir[DIR_LEN + 16], p[PATH_LEN];
    int hit = 0, a, b;
    snprintf(dir, sizeof dir, "%s/download", st.dir);
    DIR *d = opendir(dir);
    struct dirent *e;
    while (d && !hit && (e = readdir(d)) != NULL) {
        size_t len = strlen(e->d_name);
        if (len < 5 || strcmp(e->d_name + len - 4, ".idx") != 0)
            continue;
        snprintf(p, sizeof p, "%s/%s", dir, e->d_name);
        FILE *f = fopen(p, "r");
        hit = f && fscanf(f, "%d %d", &a, &b) == 2 && (vv < 0 || a == vv) && (vf < 0 || b == vf);
        if (hit && found)
            snprintf(found, n, "%s", p);
        if (f)
            fclose(f);
    }
    if (d)
        closedir(d);
    return hit;
}

static void start_job(const struct job *j) {
    st.cur = *j;
    st.running = 1;
    st.progress = 0.0f;
}

/* Take the next file off the queue, or stop if there is none. */
static void start_next(void) {
    st.running = 0;
    if (st.nqueue > 0) {
        struct job next = st.queue[0];
        memmove(st.queue, st.queue + 1, --st.nqueue * sizeof(struct job));
        start_job(&next);
    }
}

/* GET `path` from CONTENT_SERVER over HTTP/1.0.  Returns the malloc'd,
 * NUL-terminated body (length in *len) if the status is 200, else NULL. */
static char *http_get(const char *path, size_t *len) {
    const char *srv = env("CONTENT_SERVER");
    char host[256], port[16] = "80", req[1024];
    if (!srv)
        return NULL;
    if (strncmp(srv, "http://", 7) == 0)
        srv += 7;
    size_t hl = strcspn(srv, ":/");
    if (hl == 0 || hl >= sizeof host)
        return NULL;
    snprintf(host, sizeof host, "%.*s", (int)hl, srv);
    if (srv[hl] == ':')
        snprintf(port, sizeof port, "%.*s", (int)strcspn(srv + hl + 1, "/"), srv + hl + 1);

    struct addrinfo hints = { .ai_family = AF_UNSPEC, .ai_socktype = SOCK_STREAM }, *ai;
    if (getaddrinfo(host, port, &hints, &ai) != 0)
        return NULL;
    int fd = socket(ai->ai_family, ai->ai_socktype, ai->ai_protocol);
    struct timeval tv = { 10, 0 };       /* never hang the main thread for long */
    int ok = fd >= 0 && setsockopt(fd, SOL_SOCKET, SO_RCVTIMEO, &tv, sizeof tv) == 0
             && connect(fd, ai->ai_addr, ai->ai_addrlen) == 0;
    freeaddrinfo(ai);
    int rl = snprintf(req, sizeof req, "GET %s HTTP/1.0\r\nHost: %s\r\n\r\n", path, host);
    ok = ok && send(fd, req, (size_t)rl, 0) == rl;

    char *buf = NULL, *body = NULL;
    size_t used = 0, cap = 0;
    ssize_t got = ok ? 1 : -1;
    while (got > 0) {
        if (cap - used < 65536)
            buf = realloc(buf, (cap = cap ? cap * 2 : 131072) + 1);
        if ((got = recv(fd, buf + used, cap - used, 0)) > 0)
            used += (size_t)got;
    }
    if (fd >= 0)
        close(fd);
    if (got == 0 && buf) {               /* the server closed the stream cleanly */
        buf[used] = '\0';
        char *sep = strstr(buf, "\r\n\r\n");
        int code = 0;
        if (sep && sscanf(buf, "HTTP/%*s %d", &code) == 1 && code == 200) {
            *len = used - (size_t)(sep + 4 - buf);
            body = malloc(*len + 1);
            memcpy(body, sep + 4, *len + 1);
        }
    }
    free(buf);
    return body;
}

/* Fetch the current file into download/ with its sidecar.  Returns 0 on
 * success; on failure nothing is left behind. */
static int fetch_current(void) {
    char url[128], name[600], file[PATH_LEN], idx[PATH_LEN + 8];
    size_t len = 0;
    snprintf(url, sizeof url, "/new_unity/download?vv_idx=%d&vf_idx=%d", st.cur.vv, st.cur.vf);
    char *body = http_get(url, &len);
    if (!body)
        return -1;
    snprintf(name, sizeof name, "%s%s", st.cur.title[0] ? st.cur.title : "video",
             has_video_ext(st.cur.title) ? "" : ".mp4");
    for (char *c = name; *c; c++)
        if (*c == '/')
            *c = '_';                    /* keep it a single file name */
    snprintf(file, sizeof file, "%s/download", st.dir);
    mkdir(st.dir, 0755);
    mkdir(file, 0755);
    snprintf(file, sizeof file, "%s/download/%s", st.dir, name);
    snprintf(idx, sizeof idx, "%s.idx", file);

    FILE *f = fopen(file, "wb");
    int ok = f && fwrite(body, 1, len, f) == len;
    ok = (f && fclose(f) == 0) && ok;
    free(body);
    f = ok ? fopen(idx, "w") : NULL;
    ok = f && fprintf(f, "%d %d\n", st.cur.vv, st.cur.vf) > 0;
    ok = (f && fclose(f) == 0) && ok;
    if (!ok) {
        remove(file);
        remove(idx);
    }
    return ok ? 0 : -1;
}

void SetDownloadMode(int downMode) { st.down_mode = downMode; }

int Downloading(int vv_idx, int vf_idx, const char *vf_title, const char *vf_size,
                const char *cateName, const char *vf_thumb, const char *vv_title) {
    (void)vf_size; (void)cateName; (void)vf_thumb; (void)vv_title;
    init_once();
    if (st.running)
        return -1;
    if (find_downloaded(vv_idx, vf_idx, NULL, 0))
        return -2;
    struct job j = { .vv = vv_idx, .vf = vf_idx };
    snprintf(j.title, sizeof j.title, "%s", vf_title ? vf_title : "");
    start_job(&j);
    return 0;
}

/* Queue every file of series vv_idx that the server lists, start the first. */
int DownloadingFiles(int vv_idx) {
    static const char KIDX[] = "\"vf_idx\":\"", KTITLE[] = "\"vf_title\":\"";
    char url[160];
    size_t len;
    init_once();
    if (st.running)
        return -1;
    snprintf(url, sizeof url,
             "/new_unity/my_filelist?vm_idx=0&vv_idx=%d&limit=0&offset=100", vv_idx);
    char *json = http_get(url, &len);
    if (!json)
        return -2;
    st.nqueue = 0;
    for (char *p = strstr(json, KIDX); p && st.nqueue < MAX_QUEUE; p = strstr(p + 1, KIDX)) {
        struct job j = { .vv = vv_idx, .vf = atoi(p + strlen(KIDX)) };
        char *start = p, *end = strchr(p, '}'), *t;
        while (start > json && *start != '{')
            start--;                     /* the title sits in the same {...} */
        if ((t = strstr(start, KTITLE)) != NULL && (!end || t < end)) {
            t += strlen(KTITLE);
            snprintf(j.title, sizeof j.title, "%.*s", (int)strcspn(t, "\""), t);
        }
        if (!find_downloaded(vv_idx, j.vf, NULL, 0))
            st.queue[st.nqueue++] = j;
    }
    free(json);
    if (st.nqueue == 0)
        return -2;
    start_next();
    return 0;
}

int DownloadingDataFirst(void (*cb)(const char *title, float progress, int downMode)) {
    if (!st.running)
        return -1;
    if (cb)
        cb(st.cur.title, st.progress, st.down_mode);
    return 0;
}

void DownloadingData(void (*cb)(float progress),
                     void (*endcb)(int status, int vv_idx, int vf_idx, float progress)) {
    if (!st.running)
        return;
    st.progress = st.progress + DOWNLOAD_STEP >= 1.0f ? 1.0f : st.progress + DOWNLOAD_STEP;
    if (cb)
        cb(st.progress);
    if (st.progress < 1.0f)
        return;
    struct job done = st.cur;
    int ok = fetch_current() == 0;
    st.running = 0;                      /* finished before the scripts hear of it */
    if (endcb)
        endcb(ok ? 0 : -1, done.vv, done.vf, st.progress);
    if (!st.running)                     /* unless endcb started one itself */
        start_next();
}

/* 1 if a matching file is running or queued, 2 if downloaded, else 0. */
static int download_state(int vv, int vf) {
    init_once();
    if (st.running && (vv < 0 || st.cur.vv == vv) && (vf < 0 || st.cur.vf == vf))
        return 1;
    for (int i = 0; i < st.nqueue; i++)
        if ((vv < 0 || st.queue[i].vv == vv) && (vf < 0 || st.queue[i].vf == vf))
            return 1;
    return find_downloaded(vv, vf, NULL, 0) ? 2 : 0;
}

int GetDownloadState(int vf_idx) { return download_state(-1, vf_idx); }
int GetDownloadStateFiles(int vv_idx) { return download_state(vv_idx, -1); }
int GetDownloadingCount(void) { return st.running + st.nqueue; }

void DeleteDownloadContent(int vv_idx, int vf_idx) {
    char idx[PATH_LEN];
    init_once();
    if (st.running && st.cur.vv == vv_idx && (vf_idx == 0 || st.cur.vf == vf_idx)) {
        int kept = 0;                    /* cancel, dropping the rest of that series */
        for (int i = 0; i < st.nqueue; i++)
            if (st.queue[i].vv != vv_idx)
                st.queue[kept++] = st.queue[i];
        st.nqueue = kept;
        start_next();
        return;
    }
    while (find_downloaded(vv_idx, vf_idx, idx, sizeof idx) && remove(idx) == 0) {
        idx[strlen(idx) - 4] = '\0';     /* the video beside its sidecar */
        remove(idx);
    }
    if (vv_idx == 0 && vf_idx >= 0 && vf_idx < st.nvideos[4]) {
        snprintf(idx, sizeof idx, "%s/download/%s", st.dir, st.videos[4][vf_idx]);
        remove(idx);                     /* listed without a sidecar: vf_idx is its place in the list */
    }
}
