/* Stand-in for the two INI functions of the Windows kernel32 library, so that
 * LibM5Display.Ini.IniFile ([DllImport("kernel32")]) runs unchanged under Mono, which loads
 * libkernel32.so from the assembly's folder. It reads and writes real INI files:
 * [section] headers and key=value lines, names compared without case, values trimmed. */
#include <ctype.h>
#include <stdint.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { char **v; int n, cap; } lines_t;

static void push(lines_t *l, char *s)
{
    if (l->n == l->cap) {
        l->cap = l->cap ? l->cap * 2 : 64;
        l->v = realloc(l->v, sizeof(char *) * l->cap);
    }
    l->v[l->n++] = s;
}

static void read_lines(const char *path, lines_t *l)
{
    FILE *f = fopen(path, "rb");
    if (!f) return;
    char *line = NULL; size_t cap = 0; ssize_t len;
    while ((len = getline(&line, &cap, f)) >= 0) {
        while (len > 0 && (line[len - 1] == '\n' || line[len - 1] == '\r')) line[--len] = 0;
        push(l, strdup(line));
    }
    free(line);
    fclose(f);
}

static void free_lines(lines_t *l)
{
    for (int i = 0; i < l->n; i++) free(l->v[i]);
    free(l->v);
}

/* Copies s[0..len) trimmed of blanks into out. */
static void trim_copy(const char *s, size_t len, char *out, size_t outsize)
{
    while (len > 0 && isspace((unsigned char)*s)) { s++; len--; }
    while (len > 0 && isspace((unsigned char)s[len - 1])) len--;
    if (len >= outsize) len = outsize - 1;
    memcpy(out, s, len);
    out[len] = 0;
}

/* If the line is a section header, writes its name into name and returns 1. */
static int section_of(const char *line, char *name, size_t size)
{
    const char *p = line;
    while (isspace((unsigned char)*p)) p++;
    if (*p != '[') return 0;
    const char *e = strchr(p, ']');
    if (!e) return 0;
    trim_copy(p + 1, e - p - 1, name, size);
    return 1;
}

/* If the line is key=value, writes the key and returns a pointer to the value text. */
static const char *key_of(const char *line, char *key, size_t size)
{
    const char *eq = strchr(line, '=');
    if (!eq || line[0] == ';') return NULL;
    trim_copy(line, eq - line, key, size);
    return eq + 1;
}

/* Index of the key line in the section (or -1), and the section's header and last line. */
static int find(lines_t *l, const char *section, const char *key, int *sec, int *last)
{
    char name[1024];
    int in = 0;
    *sec = -1; *last = -1;
    for (int i = 0; i < l->n; i++) {
        if (section_of(l->v[i], name, sizeof name)) {
            in = strcasecmp(name, section) == 0;
            if (in && *sec < 0) { *sec = i; *last = i; }
            continue;
        }
        if (!in) continue;
        if (l->v[i][0]) *last = i;
        if (key && key_of(l->v[i], name, sizeof name) && strcasecmp(name, key) == 0) return i;
    }
    return -1;
}

int GetPrivateProfileString(const char *section, const char *key, const char *def, char *ret, int size, const char *path)
{
    if (!ret || size <= 0) return 0;
    lines_t l = {0};
    char value[4096] = "";
    int sec, last, found = -1;
    if (section && key && path) {
        read_lines(path, &l);
        found = find(&l, section, key, &sec, &last);
    }
    if (found >= 0) {
        char k[1024];
        const char *v = key_of(l.v[found], k, sizeof k);
        trim_copy(v, strlen(v), value, sizeof value);
        size_t n = strlen(value);
        if (n >= 2 && (value[0] == '"' || value[0] == '\'') && value[n - 1] == value[0]) {
            memmove(value, value + 1, n - 2);
            value[n - 2] = 0;
        }
    } else if (def) {
        trim_copy(def, strlen(def), value, sizeof value);
    }
    free_lines(&l);
    size_t n = strlen(value);
    if (n > (size_t)size - 1) n = size - 1;
    memcpy(ret, value, n);
    ret[n] = 0;
    return (int)n;
}

int64_t WritePrivateProfileString(const char *section, const char *key, const char *val, const char *path)
{
    if (!section || !path) return 0;
    lines_t l = {0};
    read_lines(path, &l);
    int sec, last;
    int found = find(&l, section, key, &sec, &last);
    FILE *f = fopen(path, "wb");
    if (!f) { free_lines(&l); return 0; }
    for (int i = 0; i < l.n; i++) {
        if (!key && sec >= 0 && i >= sec && i <= last) continue;      /* no key: delete the section */
        if (i == found) {
            if (val) fprintf(f, "%s=%s\r\n", key, val);             /* replace, or delete when no value */
        } else {
            fprintf(f, "%s\r\n", l.v[i]);
        }
        if (key && val && found < 0 && i == last) fprintf(f, "%s=%s\r\n", key, val);
    }
    if (key && val && sec < 0) fprintf(f, "[%s]\r\n%s=%s\r\n", section, key, val);
    fclose(f);
    free_lines(&l);
    return 1;
}
