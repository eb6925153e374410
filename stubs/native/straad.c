/*
 * Replacement for the analysis engine straad.dll: a plane-frame static analysis of the spa.in
 * model that the program writes; stand-in, not the original engine.
 *
 * Analysis reads <ProjPathAndName>.in, analyses every load combination on its own from zero
 * load (beams, elastic-perfectly plastic fuse elements, ground springs, "same as node n"
 * constraints) and writes <ProjPathAndName>.tst for the plots and the plain-text report named
 * on the ~OPTION line. On failure it writes <ProjPathAndName>.err and returns 0.
 */

#include <locale.h>
#include <math.h>
#include <stdarg.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>

#if defined(_WIN32)
#define STRAAD_CALL __stdcall
#else
#define STRAAD_CALL
#endif

#define MAX_ID 1000     /* ids of nodes, elements, materials, properties, combinations */
#define MAX_LOAD 5000   /* nodal load records */
#define MAX_TERM 32     /* factor*case terms of one combination */
#define MSG_LEN 512
#define YIELDED_SCALE 1e-6  /* stiffness share a yielded fuse keeps in the iteration matrix */
#define RULE "=========================================================================="

typedef struct
{
    int used;
    double x, y;
    int code[3];        /* dx, dy, rz: 0 free, 1 fixed, n >= 2 same as node n */
    double spring[3];   /* springs to the ground on dx, dy, rz */
    int eq[3];          /* equation number, -1 when fixed */
} Node;

typedef struct
{
    int used;
    int type;           /* 1 beam, 8 fuse */
    int n1, n2, mat, prop;
} Elem;

typedef struct
{
    int cas, node;
    double f[3];        /* px, py, mz */
} Load;

typedef struct
{
    int used;
    int nterm;
    double factor[MAX_TERM];
    int cas[MAX_TERM];
} Comb;

typedef struct
{
    Node node[MAX_ID];
    Elem elem[MAX_ID];
    int mat_used[MAX_ID];
    double emod[MAX_ID];
    int prop_used[MAX_ID];
    double prop[MAX_ID][8];
    Load load[MAX_LOAD];
    int nload;
    Comb comb[MAX_ID];
    char outfile[1024];
    double tol;
    int cycle;
    char print_comb[MAX_ID];
    char print_disp[MAX_ID];
    char print_force[MAX_ID];
    int neq;
    char msg[MSG_LEN];
} Model;

/* Result of one combination: the solution on the equations, cycles used, fuses yielded. */
typedef struct
{
    int id;
    double* u;
    int cycles, yielded;
} Result;

typedef struct
{
    char* text;
    char** line;
    int n;
} Text;

typedef struct
{
    const Text* t;
    int pos, end;
} Cursor;

/* Keeps the message for the .err file; returns 0. */
static int fail(Model* m, const char* fmt, ...)
{
    va_list ap;
    va_start(ap, fmt);
    vsnprintf(m->msg, MSG_LEN, fmt, ap);
    va_end(ap);
    return 0;
}

/* ---------- input text ---------- */

/* Reads a whole file and splits it into lines. */
static int load_text(const char* path, Text* t)
{
    FILE* f = fopen(path, "rb");
    long size;
    int i, n;
    char* p;

    memset(t, 0, sizeof(*t));
    if (!f)
        return 0;
    fseek(f, 0, SEEK_END);
    size = ftell(f);
    fseek(f, 0, SEEK_SET);
    if (size < 0 || !(t->text = (char*)malloc((size_t)size + 1)))
    {
        fclose(f);
        return 0;
    }
    size = (long)fread(t->text, 1, (size_t)size, f);
    fclose(f);
    t->text[size] = '\0';

    n = 1;
    for (p = t->text; *p; p++)
    {
        if (*p == '\n')
            n++;
    }
    t->line = (char**)malloc(sizeof(char*) * (size_t)n);
    if (!t->line)
        return 0;
    t->line[0] = t->text;
    t->n = 1;
    for (p = t->text; *p; p++)
    {
        if (*p == '\n')
        {
            *p = '\0';
            t->line[t->n++] = p + 1;
        }
    }
    /* Drop the CR of CR LF line ends. */
    for (i = 0; i < t->n; i++)
    {
        size_t len = strlen(t->line[i]);
        if (len > 0 && t->line[i][len - 1] == '\r')
            t->line[i][len - 1] = '\0';
    }
    return 1;
}

static void free_text(Text* t)
{
    free(t->line);
    free(t->text);
}

static int is_blank(const char* s)
{
    for (; *s; s++)
    {
        if (*s != ' ' && *s != '\t')
            return 0;
    }
    return 1;
}

/* True when the line is the section header name, trailing blanks allowed. */
static int is_header(const char* line, const char* name)
{
    size_t len = strlen(name);
    return strncmp(line, name, len) == 0 && is_blank(line + len);
}

/* The lines after a "~NAME" header, up to the next '~' line. */
static int open_section(const Text* t, const char* name, Cursor* c)
{
    int i;
    for (i = 0; i < t->n; i++)
    {
        if (is_header(t->line[i], name))
        {
            c->t = t;
            c->pos = i + 1;
            c->end = i + 1;
            while (c->end < t->n && t->line[c->end][0] != '~')
                c->end++;
            return 1;
        }
    }
    return 0;
}

/* Next data line of a section: '#' lines are comments; blank lines skipped on request. */
static const char* next_line(Cursor* c, int skip_blank)
{
    while (c->pos < c->end)
    {
        const char* s = c->t->line[c->pos++];
        if (s[0] == '#' || (skip_blank && is_blank(s)))
            continue;
        return s;
    }
    return NULL;
}

/* Reads up to max numbers from the start of s; returns how many it read. */
static int numbers(const char* s, double* v, int max)
{
    int n = 0;
    char* end;
    while (n < max)
    {
        double x = strtod(s, &end);
        if (end == s)
            break;
        v[n++] = x;
        s = end;
    }
    return n;
}

/* An id must be a whole number from 1 to MAX_ID - 1. */
static int valid_id(double v)
{
    return v >= 1 && v < MAX_ID && v == floor(v);
}

/* Marks the ids of a list such as "1-23" or "1,3,5-7"; blank lists mark nothing. */
static void parse_list(const char* s, char* flag)
{
    char* end;
    while (*s)
    {
        long a, b, i;
        if (*s == ' ' || *s == '\t' || *s == ',')
        {
            s++;
            continue;
        }
        a = strtol(s, &end, 10);
        if (end == s)
        {
            s++;
            continue;
        }
        b = a;
        s = end;
        while (*s == ' ' || *s == '\t')
            s++;
        if (*s == '-')
        {
            b = strtol(s + 1, &end, 10);
            if (end == s + 1)
                b = a;
            s = end;
        }
        if (a < 1)
            a = 1;
        if (b > MAX_ID - 1)
            b = MAX_ID - 1;
        for (i = a; i <= b; i++)
            flag[i] = 1;
    }
}

/* ---------- spa.in sections ---------- */

static int read_nodes(Model* m, const Text* t)
{
    Cursor c;
    const char* s;
    double v[4];

    if (!open_section(t, "~NODE", &c))
        return fail(m, "spa.in has no ~NODE section.");
    while ((s = next_line(&c, 1)))
    {
        int id;
        if (numbers(s, v, 4) < 3 || !valid_id(v[0]))
            return fail(m, "~NODE: cannot read the line \"%s\".", s);
        id = (int)v[0];
        m->node[id].used = 1;
        m->node[id].x = v[1];
        m->node[id].y = v[2];
    }
    return 1;
}

/* Each support is three lines: the node id, 6 codes and 6 stiffnesses, then alpha beta gamma. */
static int read_supports(Model* m, const Text* t)
{
    Cursor c;
    const char* s;
    double v[12];

    if (!open_section(t, "~SUPPORT", &c))
        return 1;
    while ((s = next_line(&c, 1)))
    {
        int id, n;
        Node* nd;
        if (numbers(s, v, 1) != 1 || !valid_id(v[0]) || !m->node[(int)v[0]].used)
            return fail(m, "~SUPPORT: unknown node in the line \"%s\".", s);
        id = (int)v[0];
        nd = &m->node[id];
        s = next_line(&c, 1);
        n = s ? numbers(s, v, 12) : 0;
        if (n < 6)
            return fail(m, "~SUPPORT: node %d has no code line.", id);
        nd->code[0] = (int)v[0];
        nd->code[1] = (int)v[1];
        nd->code[2] = (int)v[5];
        if (n == 12)
        {
            nd->spring[0] = v[6];
            nd->spring[1] = v[7];
            nd->spring[2] = v[11];
        }
        next_line(&c, 1);
    }
    return 1;
}

static int read_elements(Model* m, const Text* t)
{
    Cursor c;
    const char* s;
    double v[6];

    if (!open_section(t, "~ELEM", &c))
        return fail(m, "spa.in has no ~ELEM section.");
    while ((s = next_line(&c, 1)))
    {
        Elem* e;
        if (numbers(s, v, 6) < 6 || !valid_id(v[0]))
            return fail(m, "~ELEM: cannot read the line \"%s\".", s);
        e = &m->elem[(int)v[0]];
        e->used = 1;
        e->type = (int)v[1];
        e->n1 = (int)v[2];
        e->n2 = (int)v[3];
        e->mat = (int)v[4];
        e->prop = (int)v[5];
    }
    return 1;
}

/* Each material is three lines: "id type", a description, "emod poiss ...". */
static int read_materials(Model* m, const Text* t)
{
    Cursor c;
    const char* s;
    double v[2];

    if (!open_section(t, "~MAT", &c))
        return fail(m, "spa.in has no ~MAT section.");
    while ((s = next_line(&c, 1)))
    {
        int id;
        if (numbers(s, v, 1) != 1 || !valid_id(v[0]))
            return fail(m, "~MAT: cannot read the line \"%s\".", s);
        id = (int)v[0];
        next_line(&c, 0);
        s = next_line(&c, 1);
        if (!s || numbers(s, v, 1) != 1)
            return fail(m, "~MAT: material %d has no modulus.", id);
        m->mat_used[id] = 1;
        m->emod[id] = v[0];
    }
    return 1;
}

/* Each property is four lines: "id type", a description, a section file, the values. */
static int read_properties(Model* m, const Text* t)
{
    Cursor c;
    const char* s;
    double v[8];

    if (!open_section(t, "~PROP", &c))
        return fail(m, "spa.in has no ~PROP section.");
    while ((s = next_line(&c, 1)))
    {
        int id, n;
        if (numbers(s, v, 1) != 1 || !valid_id(v[0]))
            return fail(m, "~PROP: cannot read the line \"%s\".", s);
        id = (int)v[0];
        next_line(&c, 0);
        next_line(&c, 0);
        s = next_line(&c, 1);
        memset(v, 0, sizeof(v));
        n = s ? numbers(s, v, 8) : 0;
        if (n < 1)
            return fail(m, "~PROP: property %d has no values.", id);
        m->prop_used[id] = 1;
        memcpy(m->prop[id], v, sizeof(v));
    }
    return 1;
}

/* Each load is five lines: "id activity", a description, the case id, a node list, the forces. */
static int read_loads(Model* m, const Text* t)
{
    Cursor c;
    const char* s;
    double v[9];

    if (!open_section(t, "~NLOAD", &c))
        return 1;
    while ((s = next_line(&c, 1)))
    {
        char nodes[MAX_ID];
        int count = numbers(s, v, 2), active, cas, i;
        if (count < 1)
            return fail(m, "~NLOAD: cannot read the line \"%s\".", s);
        active = count < 2 || v[1] != 0;
        next_line(&c, 0);
        s = next_line(&c, 1);
        if (!s || numbers(s, v, 1) != 1 || !valid_id(v[0]))
            return fail(m, "~NLOAD: a load has no case id.");
        cas = (int)v[0];
        memset(nodes, 0, sizeof(nodes));
        s = next_line(&c, 1);
        if (s)
            parse_list(s, nodes);
        s = next_line(&c, 1);
        if (!s || numbers(s, v, 9) < 6)
            return fail(m, "~NLOAD: a load of case %d has no force line.", cas);
        if (!active)
            continue;
        for (i = 1; i < MAX_ID; i++)
        {
            Load* ld;
            if (!nodes[i])
                continue;
            if (!m->node[i].used)
                return fail(m, "~NLOAD: case %d loads node %d, which does not exist.", cas, i);
            if (m->nload == MAX_LOAD)
                return fail(m, "~NLOAD: more than %d nodal loads.", MAX_LOAD);
            ld = &m->load[m->nload++];
            ld->cas = cas;
            ld->node = i;
            ld->f[0] = v[0];
            ld->f[1] = v[1];
            ld->f[2] = v[5];
        }
    }
    return 1;
}

/* Each combination is three lines: the id, a description, "factor*case, ...". */
static int read_combinations(Model* m, const Text* t)
{
    Cursor c;
    const char* s;
    double v[1];

    if (!open_section(t, "~COMB", &c))
        return fail(m, "spa.in has no ~COMB section.");
    while ((s = next_line(&c, 1)))
    {
        Comb* cb;
        char* end;
        int id;
        if (numbers(s, v, 1) != 1 || !valid_id(v[0]))
            return fail(m, "~COMB: cannot read the line \"%s\".", s);
        id = (int)v[0];
        cb = &m->comb[id];
        cb->used = 1;
        next_line(&c, 0);
        s = next_line(&c, 1);
        if (!s)
            return fail(m, "~COMB: combination %d has no case list.", id);
        while (*s)
        {
            double f;
            long cas;
            if (*s == ' ' || *s == '\t' || *s == ',')
            {
                s++;
                continue;
            }
            f = strtod(s, &end);
            if (end == s)
                return fail(m, "~COMB: combination %d: cannot read its case list.", id);
            s = end;
            while (*s == ' ' || *s == '\t')
                s++;
            if (*s != '*')
                return fail(m, "~COMB: combination %d: expected factor*case.", id);
            cas = strtol(s + 1, &end, 10);
            if (end == s + 1)
                return fail(m, "~COMB: combination %d: expected factor*case.", id);
            s = end;
            if (cb->nterm == MAX_TERM)
                return fail(m, "~COMB: combination %d has more than %d terms.", id, MAX_TERM);
            cb->factor[cb->nterm] = f;
            cb->cas[cb->nterm] = (int)cas;
            cb->nterm++;
        }
    }
    return 1;
}

/*
 * ~OPTION lines by position (blank lines count): the report file and flags, cases to print,
 * combinations to print, envelopes, the p-delta line "pdelta_only axial_effect tol min_stif power
 * cycle start stop", 4 displacement list lines, 4 reaction list lines, up to 5 force list lines.
 * A '#' or '~' line ends the section.
 */
static int read_options(Model* m, const Text* t)
{
    const char* opt[18];
    const char* s;
    const char* end;
    int i, n = 0, k;
    Cursor c;

    if (!open_section(t, "~OPTION", &c))
        return fail(m, "spa.in has no ~OPTION section.");
    for (i = c.pos; i < t->n && n < 18; i++)
    {
        s = t->line[i];
        if (s[0] == '#' || s[0] == '~')
            break;
        opt[n++] = s;
    }
    for (i = n; i < 18; i++)
        opt[i] = "";

    /* The report path is the line less its six trailing flags, so a path with spaces survives;
       a shorter line gives its first field. */
    s = opt[0];
    while (*s == ' ' || *s == '\t')
        s++;
    end = s + strlen(s);
    for (k = 0; k < 7 && end > s; k++)
    {
        while (end > s && (end[-1] == ' ' || end[-1] == '\t'))
            end--;
        if (k < 6)
        {
            while (end > s && end[-1] != ' ' && end[-1] != '\t')
                end--;
        }
    }
    if (end == s)
    {
        while (*end && *end != ' ' && *end != '\t')
            end++;
    }
    if (end == s || (size_t)(end - s) >= sizeof(m->outfile))
        return fail(m, "~OPTION: the first line names no report file.");
    memcpy(m->outfile, s, (size_t)(end - s));
    m->outfile[end - s] = '\0';

    parse_list(opt[2], m->print_comb);

    /* tol is the third and cycle the sixth field of the p-delta line (0.001 and 50 if absent). */
    m->tol = 0.001;
    m->cycle = 50;
    s = opt[4];
    for (k = 0; k < 6 && *s; k++)
    {
        double x;
        while (*s == ' ' || *s == '\t')
            s++;
        x = strtod(s, NULL);
        if (k == 2 && x > 0)
            m->tol = x;
        if (k == 5 && x >= 1)
            m->cycle = (int)x;
        while (*s && *s != ' ' && *s != '\t')
            s++;
    }

    for (i = 5; i < 9; i++)
        parse_list(opt[i], m->print_disp);
    for (i = 13; i < 18; i++)
        parse_list(opt[i], m->print_force);
    return 1;
}

/* ---------- model checks and equation numbers ---------- */

static int check_model(Model* m)
{
    int id;
    for (id = 1; id < MAX_ID; id++)
    {
        Elem* e = &m->elem[id];
        const Node* a;
        const Node* b;
        if (!e->used)
            continue;
        if (e->type != 1 && e->type != 8)
            return fail(m, "Element %d: type %d is not supported (1 beam, 8 fuse).", id, e->type);
        if (e->n1 < 1 || e->n1 >= MAX_ID || e->n2 < 1 || e->n2 >= MAX_ID
            || !m->node[e->n1].used || !m->node[e->n2].used)
            return fail(m, "Element %d: a node does not exist.", id);
        if (e->mat < 1 || e->mat >= MAX_ID || !m->mat_used[e->mat])
            return fail(m, "Element %d: material %d does not exist.", id, e->mat);
        if (e->prop < 1 || e->prop >= MAX_ID || !m->prop_used[e->prop])
            return fail(m, "Element %d: property %d does not exist.", id, e->prop);
        a = &m->node[e->n1];
        b = &m->node[e->n2];
        if (a->x == b->x && a->y == b->y)
            return fail(m, "Element %d has zero length.", id);
    }
    return 1;
}

/*
 * Free freedoms get equation numbers; fixed ones get -1. A freedom that is the same as that of
 * node n takes the equation number of node n's freedom (followed through chains), so the
 * stiffness and loads of both land on one equation.
 */
static int number_equations(Model* m)
{
    int id, d;
    m->neq = 0;
    for (id = 1; id < MAX_ID; id++)
    {
        for (d = 0; d < 3; d++)
        {
            Node* nd = &m->node[id];
            nd->eq[d] = -1;
            if (nd->used && nd->code[d] == 0)
                nd->eq[d] = m->neq++;
        }
    }
    for (id = 1; id < MAX_ID; id++)
    {
        for (d = 0; d < 3; d++)
        {
            int master = id, steps;
            if (!m->node[id].used || m->node[id].code[d] < 2)
                continue;
            for (steps = 0; steps < MAX_ID && m->node[master].code[d] >= 2; steps++)
            {
                master = m->node[master].code[d];
                if (master >= MAX_ID || !m->node[master].used)
                {
                    return fail(m, "~SUPPORT: node %d follows node %d, which does not exist.",
                                id, master);
                }
            }
            if (steps == MAX_ID)
                return fail(m, "~SUPPORT: node %d is in a circular chain of constraints.", id);
            m->node[id].eq[d] = m->node[master].code[d] == 0 ? m->node[master].eq[d] : -1;
        }
    }
    if (m->neq == 0)
        return fail(m, "The model has no free freedom.");
    return 1;
}

/* ---------- elements ---------- */

static void element_dofs(const Model* m, const Elem* e, int dof[6])
{
    int d;
    for (d = 0; d < 3; d++)
    {
        dof[d] = m->node[e->n1].eq[d];
        dof[3 + d] = m->node[e->n2].eq[d];
    }
}

/* Direction cosines and length of an element. */
static void geometry(const Model* m, const Elem* e, double* c, double* s, double* len)
{
    double dx = m->node[e->n2].x - m->node[e->n1].x;
    double dy = m->node[e->n2].y - m->node[e->n1].y;
    *len = sqrt(dx * dx + dy * dy);
    *c = dx / *len;
    *s = dy / *len;
}

/*
 * Local stiffness: beams without shear deformation (A prop 0, Iz prop 3); fuses axial only, their
 * EA/L times scale.
 */
static void local_stiffness(const Model* m, const Elem* e, double len, double scale, double k[6][6])
{
    double E = m->emod[e->mat];
    const double* p = m->prop[e->prop];
    double a = E * p[0] / len * (e->type == 8 ? scale : 1.0);

    memset(k, 0, sizeof(double) * 36);
    k[0][0] = k[3][3] = a;
    k[0][3] = k[3][0] = -a;
    if (e->type == 1)
    {
        double ei = E * p[3];
        double b = 12.0 * ei / (len * len * len);
        double c = 6.0 * ei / (len * len);
        k[1][1] = k[4][4] = b;
        k[1][4] = k[4][1] = -b;
        k[1][2] = k[2][1] = k[1][5] = k[5][1] = c;
        k[2][4] = k[4][2] = k[4][5] = k[5][4] = -c;
        k[2][2] = k[5][5] = 4.0 * ei / len;
        k[2][5] = k[5][2] = 2.0 * ei / len;
    }
}

/* Global to local: per node (u, v, r) -> (c u + s v, -s u + c v, r). */
static void to_local(double c, double s, const double* g, double* l)
{
    int i;
    for (i = 0; i < 6; i += 3)
    {
        l[i] = c * g[i] + s * g[i + 1];
        l[i + 1] = -s * g[i] + c * g[i + 1];
        l[i + 2] = g[i + 2];
    }
}

static void to_global(double c, double s, const double* l, double* g)
{
    int i;
    for (i = 0; i < 6; i += 3)
    {
        g[i] = c * l[i] - s * l[i + 1];
        g[i + 1] = s * l[i] + c * l[i + 1];
        g[i + 2] = l[i + 2];
    }
}

/* State of a fuse from its elastic force: 0 elastic, 1 yielded in tension, -1 in compression. */
static int fuse_state(const Model* m, const Elem* e, double force)
{
    const double* p = m->prop[e->prop];
    if (force > fabs(p[1]))
        return 1;
    if (force < -fabs(p[3]))
        return -1;
    return 0;
}

/* Axial force of a yielded fuse: the tension limit prop 1 or the compression limit prop 3. */
static double yield_force(const Model* m, const Elem* e, int state)
{
    const double* p = m->prop[e->prop];
    return state > 0 ? fabs(p[1]) : -fabs(p[3]);
}

/*
 * End forces on the element from the displacements u, local (N1 V1 M1 N2 V2 M2) and global.
 * Fuses follow the total-deformation law: force = clamp(k * elongation, -Fc, +Ft).
 */
static void end_forces(const Model* m, const Elem* e, const double* u, double fl[6], double fg[6],
                       int* state)
{
    double c, s, len, ug[6], ul[6], k[6][6];
    int dof[6], i, j;

    geometry(m, e, &c, &s, &len);
    element_dofs(m, e, dof);
    for (i = 0; i < 6; i++)
        ug[i] = dof[i] >= 0 ? u[dof[i]] : 0.0;
    to_local(c, s, ug, ul);
    local_stiffness(m, e, len, 1.0, k);
    for (i = 0; i < 6; i++)
    {
        fl[i] = 0.0;
        for (j = 0; j < 6; j++)
            fl[i] += k[i][j] * ul[j];
    }
    *state = 0;
    if (e->type == 8)
    {
        double n = fl[3];
        *state = fuse_state(m, e, n);
        if (*state != 0)
            n = yield_force(m, e, *state);
        memset(fl, 0, sizeof(double) * 6);
        fl[0] = -n;
        fl[3] = n;
    }
    to_global(c, s, fl, fg);
}

/* ---------- solution ---------- */

/* Gaussian elimination with partial pivoting; 0 on a zero pivot or a non-finite result. */
static int solve(double* a, double* b, int n)
{
    int i, j, k;
    for (k = 0; k < n; k++)
    {
        int p = k;
        for (i = k + 1; i < n; i++)
        {
            if (fabs(a[i * n + k]) > fabs(a[p * n + k]))
                p = i;
        }
        if (a[p * n + k] == 0.0)
            return 0;
        if (p != k)
        {
            double t;
            for (j = k; j < n; j++)
            {
                t = a[k * n + j];
                a[k * n + j] = a[p * n + j];
                a[p * n + j] = t;
            }
            t = b[k];
            b[k] = b[p];
            b[p] = t;
        }
        for (i = k + 1; i < n; i++)
        {
            double f = a[i * n + k] / a[k * n + k];
            if (f == 0.0)
                continue;
            for (j = k + 1; j < n; j++)
                a[i * n + j] -= f * a[k * n + j];
            b[i] -= f * b[k];
        }
    }
    for (i = n - 1; i >= 0; i--)
    {
        double sum = b[i];
        for (j = i + 1; j < n; j++)
            sum -= a[i * n + j] * b[j];
        b[i] = sum / a[i * n + i];
        if (!isfinite(b[i]))
            return 0;
    }
    return 1;
}

/* Load vector of a combination: sum of factor * case loads, on the equations. */
static void load_vector(const Model* m, const Comb* cb, double* f)
{
    int t, i, d;
    memset(f, 0, sizeof(double) * (size_t)m->neq);
    for (t = 0; t < cb->nterm; t++)
    {
        for (i = 0; i < m->nload; i++)
        {
            const Load* ld = &m->load[i];
            if (ld->cas != cb->cas[t])
                continue;
            for (d = 0; d < 3; d++)
            {
                int q = m->node[ld->node].eq[d];
                if (q >= 0)
                    f[q] += cb->factor[t] * ld->f[d];
            }
        }
    }
}

/*
 * Assembles the stiffness for the given fuse states: beams, ground springs and elastic fuses at
 * full stiffness, yielded fuses at scale times it (0 for the tangent).
 */
static void assemble(const Model* m, const int* state, double scale, double* k)
{
    int n = m->neq, id, i, j, q, d;

    memset(k, 0, sizeof(double) * (size_t)n * (size_t)n);
    for (id = 1; id < MAX_ID; id++)
    {
        const Elem* e = &m->elem[id];
        double c, s, len, kl[6][6], t[6][6], kt[6][6];
        int dof[6];
        if (!e->used)
            continue;
        geometry(m, e, &c, &s, &len);
        element_dofs(m, e, dof);
        local_stiffness(m, e, len, e->type == 8 && state[id] != 0 ? scale : 1.0, kl);
        /* kg = T^T kl T, T the rotation of both ends. */
        memset(t, 0, sizeof(t));
        for (i = 0; i < 6; i += 3)
        {
            t[i][i] = c;
            t[i][i + 1] = s;
            t[i + 1][i] = -s;
            t[i + 1][i + 1] = c;
            t[i + 2][i + 2] = 1.0;
        }
        for (i = 0; i < 6; i++)
        {
            for (j = 0; j < 6; j++)
            {
                kt[i][j] = 0.0;
                for (q = 0; q < 6; q++)
                    kt[i][j] += kl[i][q] * t[q][j];
            }
        }
        for (i = 0; i < 6; i++)
        {
            for (j = 0; j < 6; j++)
            {
                double sum = 0.0;
                if (dof[i] < 0 || dof[j] < 0)
                    continue;
                for (q = 0; q < 6; q++)
                    sum += t[q][i] * kt[q][j];
                k[dof[i] * n + dof[j]] += sum;
            }
        }
    }
    for (id = 1; id < MAX_ID; id++)
    {
        for (d = 0; d < 3; d++)
        {
            q = m->node[id].eq[d];
            if (m->node[id].used && q >= 0)
                k[q * n + q] += m->node[id].spring[d];
        }
    }
}

/*
 * Out-of-balance force r = f - internal forces(u), with the true fuse law; returns its largest
 * component and, when state is given, the fuse states at u.
 */
static double residual(const Model* m, const double* f, const double* u, double* r, int* state)
{
    int id, i, d;
    double rmax = 0.0;

    memcpy(r, f, sizeof(double) * (size_t)m->neq);
    for (id = 1; id < MAX_ID; id++)
    {
        const Elem* e = &m->elem[id];
        double fl[6], fg[6];
        int dof[6], s;
        if (!e->used)
            continue;
        end_forces(m, e, u, fl, fg, &s);
        if (state)
            state[id] = s;
        element_dofs(m, e, dof);
        for (i = 0; i < 6; i++)
        {
            if (dof[i] >= 0)
                r[dof[i]] -= fg[i];
        }
    }
    for (id = 1; id < MAX_ID; id++)
    {
        for (d = 0; d < 3; d++)
        {
            int q = m->node[id].eq[d];
            if (m->node[id].used && q >= 0)
                r[q] -= m->node[id].spring[d] * u[q];
        }
    }
    for (i = 0; i < m->neq; i++)
    {
        if (fabs(r[i]) > rmax)
            rmax = fabs(r[i]);
    }
    return rmax;
}

/* Slope of the potential energy along d at u + a d: -d . r(u + a d); it never decreases with a. */
static double slope(const Model* m, const double* f, const double* u, const double* d, double a,
                    double* trial, double* r)
{
    int i;
    double g = 0.0;
    for (i = 0; i < m->neq; i++)
        trial[i] = u[i] + a * d[i];
    residual(m, f, trial, r, NULL);
    for (i = 0; i < m->neq; i++)
        g -= d[i] * r[i];
    return g;
}

/*
 * Step length along d: the full step while the energy still falls there (slope <= 0 at 1), else
 * the zero of the slope in (0, 1), found by regula falsi (Illinois); the slope is piecewise linear.
 */
static double line_search(const Model* m, const double* f, const double* u, const double* d,
                          double* trial, double* r)
{
    double a = 0.0, b = 1.0, ga, gb, x = 1.0, gx, g0;
    int side = 0, i;

    ga = g0 = slope(m, f, u, d, 0.0, trial, r);
    gb = slope(m, f, u, d, 1.0, trial, r);
    if (gb <= 0.0 || ga >= 0.0)
        return 1.0;
    for (i = 0; i < 100; i++)
    {
        x = (a * gb - b * ga) / (gb - ga);
        gx = slope(m, f, u, d, x, trial, r);
        if (fabs(gx) <= 1e-9 * fabs(g0))
            break;
        if (gx < 0.0)
        {
            a = x;
            ga = gx;
            if (side == -1)
                gb *= 0.5;
            side = -1;
        }
        else
        {
            b = x;
            gb = gx;
            if (side == 1)
                ga *= 0.5;
            side = 1;
        }
    }
    return x;
}

/*
 * The tangent solution for fixed fuse states: yielded fuses at zero stiffness carry their yield
 * force as a load. It is exact when the states are the right ones. Returns 1 when u is such a
 * solution: the solve succeeds, its states are the given ones, it differs from u by at most tol
 * of its largest displacement and it balances f within tol of the largest load component. Then
 * the tangent solution is left in x.
 */
static int settled(const Model* m, const double* f, double fmax, const int* state, const double* u,
                   double* k, double* x, double* r, int* check)
{
    int n = m->neq, id, i;
    double du = 0.0, xmax = 0.0;

    assemble(m, state, 0.0, k);
    memcpy(x, f, sizeof(double) * (size_t)n);
    for (id = 1; id < MAX_ID; id++)
    {
        const Elem* e = &m->elem[id];
        double c, s, len, fl[6] = { 0, 0, 0, 0, 0, 0 }, fg[6];
        int dof[6];
        if (!e->used || e->type != 8 || state[id] == 0)
            continue;
        geometry(m, e, &c, &s, &len);
        element_dofs(m, e, dof);
        fl[3] = yield_force(m, e, state[id]);
        fl[0] = -fl[3];
        to_global(c, s, fl, fg);
        for (i = 0; i < 6; i++)
        {
            if (dof[i] >= 0)
                x[dof[i]] -= fg[i];
        }
    }
    if (!solve(k, x, n))
        return 0;
    if (residual(m, f, x, r, check) > m->tol * fmax)
        return 0;
    for (id = 1; id < MAX_ID; id++)
    {
        if (check[id] != state[id])
            return 0;
    }
    for (i = 0; i < n; i++)
    {
        if (fabs(x[i] - u[i]) > du)
            du = fabs(x[i] - u[i]);
        if (fabs(x[i]) > xmax)
            xmax = fabs(x[i]);
    }
    return du <= m->tol * xmax;
}

/*
 * One combination from zero load, with the total-deformation law of the fuses.
 *
 * The equilibrium is the minimum of the potential energy, which is convex because every fuse
 * force is a nondecreasing function of its elongation. Each cycle is a damped Newton step: solve
 * the iteration matrix (fuse states at u; a yielded fuse keeps YIELDED_SCALE of its stiffness, so
 * the matrix stays positive definite in a mechanism) for the out-of-balance force, then step along
 * that direction to the energy minimum, a full step at most. The energy falls at every cycle, so
 * the fuse states settle whenever an equilibrium exists. Once a cycle leaves the states unchanged,
 * the tangent solution for them (yielded fuses at zero stiffness, see settled) must reproduce u
 * within tol and balance the loads within tol: then the combination has converged, on that
 * solution. Not converging within the cycle count is an error.
 *
 * A load the soil cannot carry has no equilibrium: once the fuses along a mechanism of the pile
 * have yielded, their forces stay at the yield values and the energy falls without bound. The
 * iterates then run away, and the tangent solution for their states is singular: the solve
 * fails, or rounding gives a solution far from u and out of balance. So the cycle count runs out
 * and the failure is reported. A load at the capacity fails the same way: its displacement is
 * not determined. No stiffness threshold is involved, so the soft dummy springs (k = 1e-5 beside
 * EA/L of 1e8 and more) are elastic members like any other: a model they hold up solves and
 * balances. The iteration matrix keeps a share of every fuse, so it is singular only when the
 * model is unstable with every fuse elastic.
 */
static int analyse(Model* m, const Comb* cb, int comb_id, Result* res)
{
    int n = m->neq, cycle, id, i, ok = 0;
    double fmax = 0.0, rmax = 0.0;
    double* k = (double*)malloc(sizeof(double) * (size_t)n * (size_t)n);
    double* f = (double*)malloc(sizeof(double) * (size_t)n);
    double* u = (double*)calloc((size_t)n, sizeof(double));
    double* d = (double*)malloc(sizeof(double) * (size_t)n);
    double* r = (double*)malloc(sizeof(double) * (size_t)n);
    double* x = (double*)malloc(sizeof(double) * (size_t)n);
    int* state = (int*)calloc(MAX_ID, sizeof(int));
    int* next = (int*)calloc(MAX_ID, sizeof(int));

    if (!k || !f || !u || !d || !r || !x || !state || !next)
    {
        fail(m, "Out of memory.");
        goto done;
    }
    load_vector(m, cb, f);
    for (i = 0; i < n; i++)
    {
        if (fabs(f[i]) > fmax)
            fmax = fabs(f[i]);
    }
    /* d holds the out-of-balance force at u, the right side of each step. */
    residual(m, f, u, d, state);
    for (cycle = 1; cycle <= m->cycle; cycle++)
    {
        int changed = 0;
        double a;

        assemble(m, state, YIELDED_SCALE, k);
        if (!solve(k, d, n))
        {
            fail(m, "Combination %d: the stiffness matrix is singular: the model is unstable.",
                 comb_id);
            goto done;
        }
        a = line_search(m, f, u, d, x, r);
        for (i = 0; i < n; i++)
            u[i] += a * d[i];
        rmax = residual(m, f, u, d, next);
        res->yielded = 0;
        for (id = 1; id < MAX_ID; id++)
        {
            changed |= next[id] != state[id];
            state[id] = next[id];
            res->yielded += next[id] != 0;
        }
        if (!changed && settled(m, f, fmax, state, u, k, x, r, next))
            break;
    }
    if (cycle > m->cycle)
    {
        fail(m, "Combination %d: no equilibrium found within %d cycles (%d fuse element(s) "
             "yielded, out-of-balance force %.4E, largest applied load %.4E): the soil cannot "
             "carry the load.", comb_id, m->cycle, res->yielded, rmax, fmax);
        goto done;
    }
    res->cycles = cycle;
    memcpy(res->u, x, sizeof(double) * (size_t)n);
    ok = 1;
done:
    free(k);
    free(f);
    free(u);
    free(d);
    free(r);
    free(x);
    free(state);
    free(next);
    return ok;
}

/* ---------- output ---------- */

/* A node's displacement from the equations; 0 when fixed, never a negative zero. */
static double node_disp(const Model* m, const double* u, int id, int d)
{
    int q = m->node[id].eq[d];
    return q >= 0 && u[q] != 0.0 ? u[q] : 0.0;
}

/*
 * The eight values of each end: axial force (tension +), global end forces fx fy mz, 0, 0,
 * shear, moment. Shear and moment are internal forces (moment sagging +, V = dM/dx along the
 * element), so elements meeting at an unloaded node report the same values there.
 */
static void end_values(const Model* m, const Elem* e, const double* u, double v[2][8])
{
    double fl[6], fg[6];
    int state, i;

    end_forces(m, e, u, fl, fg, &state);
    memset(v, 0, sizeof(double) * 16);
    v[0][0] = -fl[0];
    v[1][0] = fl[3];
    for (i = 0; i < 3; i++)
    {
        v[0][1 + i] = fg[i];
        v[1][1 + i] = fg[3 + i];
    }
    v[0][6] = fl[1];
    v[1][6] = -fl[4];
    v[0][7] = -fl[2];
    v[1][7] = fl[5];
    /* No negative zeros in the output. */
    for (i = 0; i < 16; i++)
    {
        if (v[i / 8][i % 8] == 0.0)
            v[i / 8][i % 8] = 0.0;
    }
}

/* spa.tst, laid out for the program's readers: no empty line, one space between values. */
static int write_results(Model* m, const Result* res, int nc, const char* path)
{
    FILE* f = fopen(path, "w");
    int id, ci, i, seen[2] = { 0, 0 };

    if (!f)
        return fail(m, "Cannot write the results file %s.", path);
    fprintf(f, "~NO. COMBINATIONS\n%d\n", nc);
    fprintf(f, "~P-DELTA SECOND-ORDER\n~COMBINATIONS-DISPLACEMENTS\n");
    for (id = 1; id < MAX_ID; id++)
    {
        if (!m->print_disp[id] || !m->node[id].used)
            continue;
        fprintf(f, "~NODE %d\n", id);
        for (ci = 0; ci < nc; ci++)
        {
            fprintf(f, "%d %.6E %.6E %.6E\n", res[ci].id, node_disp(m, res[ci].u, id, 0),
                    node_disp(m, res[ci].u, id, 1), node_disp(m, res[ci].u, id, 2));
        }
    }
    fprintf(f, "~P-DELTA SECOND-ORDER\n~COMBINATIONS-FORCES\n");
    for (id = 1; id < MAX_ID; id++)
    {
        const Elem* e = &m->elem[id];
        int g = e->type == 8;
        if (!m->print_force[id] || !e->used)
            continue;
        if (!seen[g])
        {
            seen[g] = 1;
            fprintf(f, "~GROUP\n%s\n", g ? "FUSE ELEMENTS" : "BEAM ELEMENTS");
        }
        fprintf(f, "~ELEMENT %d\nCOMB NODE AXIAL FX FY MZ V4 V5 SHEAR MOMENT\n", id);
        for (ci = 0; ci < nc; ci++)
        {
            double v[2][8];
            end_values(m, e, res[ci].u, v);
            fprintf(f, "%d %d", res[ci].id, e->n1);
            for (i = 0; i < 8; i++)
                fprintf(f, " %.6E", v[0][i]);
            fprintf(f, "\n%d", e->n2);
            for (i = 0; i < 8; i++)
                fprintf(f, " %.6E", v[1][i]);
            fprintf(f, "\n");
        }
    }
    if (ferror(f) | fclose(f))
        return fail(m, "Cannot write the results file %s.", path);
    return 1;
}

/* A report section title: a rule line, the title, a rule line. */
static void title(FILE* f, const char* text)
{
    fprintf(f, "%s\n%s\n%s\n", RULE, text, RULE);
}

/* The plain-text report, which the program turns into RTF. */
static int write_report(Model* m, const Result* res, int nc)
{
    FILE* f = fopen(m->outfile, "w");
    int id, ci, t, i, nodes = 0, beams = 0, fuses = 0, mats = 0, props = 0, combs = 0, cases = 0;
    char text[128];

    if (!f)
        return fail(m, "Cannot write the report file %s.", m->outfile);
    for (id = 1; id < MAX_ID; id++)
    {
        nodes += m->node[id].used;
        beams += m->elem[id].used && m->elem[id].type == 1;
        fuses += m->elem[id].used && m->elem[id].type == 8;
        mats += m->mat_used[id];
        props += m->prop_used[id];
        combs += m->comb[id].used;
    }
    for (i = 0; i < m->nload; i++)
    {
        int first = 1;
        for (t = 0; t < i; t++)
            first = first && m->load[t].cas != m->load[i].cas;
        cases += first;
    }

    title(f, "PLANE FRAME STATIC ANALYSIS");
    fprintf(f, "First-order analysis with elastic-perfectly plastic fuse elements.\n");
    fprintf(f, "Axial forces are tension positive; shear and moment are internal forces.\n\n");
    title(f, "INPUT SUMMARY");
    fprintf(f, "Nodes                  %6d\n", nodes);
    fprintf(f, "Free equations         %6d\n", m->neq);
    fprintf(f, "Beam elements          %6d\n", beams);
    fprintf(f, "Fuse elements          %6d\n", fuses);
    fprintf(f, "Materials              %6d\n", mats);
    fprintf(f, "Properties             %6d\n", props);
    fprintf(f, "Nodal loads            %6d\n", m->nload);
    fprintf(f, "Load cases             %6d\n", cases);
    fprintf(f, "Combinations           %6d\n", combs);
    fprintf(f, "Tolerance              %.6E\n", m->tol);
    fprintf(f, "Maximum cycles         %6d\n\n", m->cycle);

    for (ci = 0; ci < nc; ci++)
    {
        const Comb* cb = &m->comb[res[ci].id];
        double sum[3] = { 0, 0, 0 };

        snprintf(text, sizeof(text), "COMBINATION %d: DISPLACEMENTS", res[ci].id);
        title(f, text);
        fprintf(f, "Load:");
        for (t = 0; t < cb->nterm; t++)
        {
            fprintf(f, "%s %g x case %d", t ? " +" : "", cb->factor[t], cb->cas[t]);
            for (i = 0; i < m->nload; i++)
            {
                int d;
                for (d = 0; d < 3 && m->load[i].cas == cb->cas[t]; d++)
                    sum[d] += cb->factor[t] * m->load[i].f[d];
            }
        }
        fprintf(f, "\nApplied load sum: PX %.6E  PY %.6E  MZ %.6E\n", sum[0], sum[1], sum[2]);
        fprintf(f, "Converged in %d cycle(s); %d of %d fuse elements yielded.\n",
                res[ci].cycles, res[ci].yielded, fuses);
        fprintf(f, "%6s %14s %14s %14s\n", "NODE", "DX", "DY", "RZ");
        for (id = 1; id < MAX_ID; id++)
        {
            if (!m->print_disp[id] || !m->node[id].used)
                continue;
            fprintf(f, "%6d %14.6E %14.6E %14.6E\n", id, node_disp(m, res[ci].u, id, 0),
                    node_disp(m, res[ci].u, id, 1), node_disp(m, res[ci].u, id, 2));
        }
        fprintf(f, "\n");

        snprintf(text, sizeof(text), "COMBINATION %d: ELEMENT END FORCES", res[ci].id);
        title(f, text);
        fprintf(f, "%6s %6s %14s %14s %14s\n", "ELEM", "NODE", "AXIAL", "SHEAR", "MOMENT");
        for (id = 1; id < MAX_ID; id++)
        {
            const Elem* e = &m->elem[id];
            double v[2][8];
            if (!m->print_force[id] || !e->used)
                continue;
            end_values(m, e, res[ci].u, v);
            fprintf(f, "%6d %6d %14.6E %14.6E %14.6E\n", id, e->n1, v[0][0], v[0][6], v[0][7]);
            fprintf(f, "%6s %6d %14.6E %14.6E %14.6E\n", "", e->n2, v[1][0], v[1][6], v[1][7]);
        }
        fprintf(f, "\n");
    }
    if (ferror(f) | fclose(f))
        return fail(m, "Cannot write the report file %s.", m->outfile);
    return 1;
}

/* ---------- entry ---------- */

static int run(Model* m, const char* proj)
{
    size_t len = strlen(proj) + 8;
    char* path = (char*)malloc(len);
    Result* res = NULL;
    Result scratch;
    Text t;
    int id, nc = 0, ci = 0, ok = 0;

    memset(&t, 0, sizeof(t));
    scratch.u = NULL;
    if (!path)
        return fail(m, "Out of memory.");
    /* No results of an earlier run survive this one. */
    snprintf(path, len, "%s.tst", proj);
    remove(path);
    snprintf(path, len, "%s.err", proj);
    remove(path);

    snprintf(path, len, "%s.in", proj);
    if (!load_text(path, &t))
    {
        fail(m, "Cannot read the input file %s.", path);
        goto done;
    }
    if (!read_nodes(m, &t) || !read_supports(m, &t) || !read_elements(m, &t)
        || !read_materials(m, &t) || !read_properties(m, &t) || !read_loads(m, &t)
        || !read_combinations(m, &t) || !read_options(m, &t) || !check_model(m)
        || !number_equations(m))
        goto done;

    for (id = 1; id < MAX_ID; id++)
        nc += m->comb[id].used && m->print_comb[id];
    if (nc == 0)
    {
        fail(m, "~OPTION: no combination to print exists.");
        goto done;
    }
    res = (Result*)calloc((size_t)nc, sizeof(Result));
    scratch.u = (double*)malloc(sizeof(double) * (size_t)m->neq);
    if (!res || !scratch.u)
    {
        fail(m, "Out of memory.");
        goto done;
    }
    /* Every combination is analysed; those on the print list are kept for the output. */
    for (id = 1; id < MAX_ID; id++)
    {
        Result* r = &scratch;
        if (!m->comb[id].used)
            continue;
        if (m->print_comb[id])
        {
            r = &res[ci++];
            r->u = (double*)malloc(sizeof(double) * (size_t)m->neq);
            if (!r->u)
            {
                fail(m, "Out of memory.");
                goto done;
            }
        }
        r->id = id;
        if (!analyse(m, &m->comb[id], id, r))
            goto done;
    }
    snprintf(path, len, "%s.tst", proj);
    ok = write_report(m, res, nc) && write_results(m, res, nc, path);
done:
    if (res)
    {
        for (ci = 0; ci < nc; ci++)
            free(res[ci].u);
        free(res);
    }
    free(scratch.u);
    free_text(&t);
    free(path);
    return ok;
}

/*
 * The program's entry, exported undecorated (straad.def on Windows): reads ProjPathAndName.in,
 * writes ProjPathAndName.tst and the report, and returns nonzero; on failure writes
 * ProjPathAndName.err and returns 0. The other arguments are not needed.
 */
int STRAAD_CALL Analysis(const char* CmdName, const char* ProgramPath, const char* ProjPathAndName,
                         const char* ProjDesc, int JobID, int OutMode)
{
    char saved[256];
    const char* current;
    Model* m;
    int ok = 0;

    (void)CmdName;
    (void)ProgramPath;
    (void)ProjDesc;
    (void)JobID;
    (void)OutMode;
    if (!ProjPathAndName)
        return 0;
    /* Numbers are read and written with '.' whatever the host's locale. */
    current = setlocale(LC_NUMERIC, NULL);
    snprintf(saved, sizeof(saved), "%s", current ? current : "C");
    setlocale(LC_NUMERIC, "C");

    m = (Model*)calloc(1, sizeof(Model));
    if (m)
        ok = run(m, ProjPathAndName);
    if (!ok)
    {
        size_t len = strlen(ProjPathAndName) + 8;
        char* path = (char*)malloc(len);
        FILE* f;
        if (path)
        {
            snprintf(path, len, "%s.err", ProjPathAndName);
            f = fopen(path, "w");
            if (f)
            {
                fprintf(f, "%s\n", m ? m->msg : "Out of memory.");
                fclose(f);
            }
            free(path);
        }
    }
    free(m);
    setlocale(LC_NUMERIC, saved);
    return ok;
}
