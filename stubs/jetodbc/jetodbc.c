/*
 * Stand-in for the Access (Jet) ODBC driver: this is not Jet. It is a small ODBC driver, registered
 * with unixODBC under the name "Microsoft Access Driver (*.mdb)", that hands every call on to
 * Debian's SQLite ODBC driver (libsqlite3odbc.so, package libsqliteodbc). The handles it returns
 * are that driver's own. Only two things are changed on the way:
 *  - SQLDriverConnect: the key DBQ= (the database file) becomes the SQLite driver's Database=, and
 *    NoCreat=1 is added so that, as with Jet, a missing file is an error, not a new database;
 *  - SQLExecDirect, SQLPrepare, SQLNativeSql: the Jet constructs the program's SQL uses are
 *    rewritten for SQLite (see rewrite() below); the rest of the statement passes unchanged.
 * Only the ANSI entry points are exported: unixODBC maps the wide (W) calls of an application
 * (Mono's System.Data.Odbc makes those) onto them.
 * Built and registered by install.sh beside this file.
 */
#include <dlfcn.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <ctype.h>
#include <sql.h>
#include <sqlext.h>

#ifndef SQLITE_ODBC
#define SQLITE_ODBC "libsqlite3odbc.so"
#endif

static void *sym(const char *name)
{
	static void *lib;
	if (!lib)
		lib = dlopen(SQLITE_ODBC, RTLD_NOW | RTLD_LOCAL);
	return lib ? dlsym(lib, name) : NULL;
}

/* The entry point of the SQLite driver with the same name and type as ours. */
#define REAL(name) \
	static __typeof__(name) *real; \
	if (!real && !(real = (__typeof__(name) *) sym(#name))) return SQL_ERROR

#define FWD(name, params, args) \
	SQLRETURN SQL_API name params { REAL(name); return real args; }

/* ---- growing output buffer ---- */

typedef struct { char *s; size_t n, cap; } buf;

static void put(buf *b, const char *s, size_t n)
{
	if (b->n + n + 1 > b->cap) {
		b->cap = (b->n + n + 1) * 2;
		b->s = realloc(b->s, b->cap);
	}
	memcpy(b->s + b->n, s, n);
	b->n += n;
	b->s[b->n] = 0;
}

static int isword(char c)
{
	return isalnum((unsigned char) c) || c == '_';
}

/* Length of the word at p if it is kw (any case), followed by a non-word character; else 0. */
static size_t keyword(const char *p, const char *end, const char *kw)
{
	size_t n = strlen(kw);
	if ((size_t) (end - p) < n || strncasecmp(p, kw, n) != 0 || (p + n < end && isword(p[n])))
		return 0;
	return n;
}

static const char *skipspace(const char *p, const char *end)
{
	while (p < end && isspace((unsigned char) *p))
		p++;
	return p;
}

/* Reads 1..max digits at *p into *v. */
static int number(const char **p, const char *end, int max, int *v, int *digits)
{
	int n = 0;
	*v = 0;
	while (*p < end && n < max && isdigit((unsigned char) **p)) {
		*v = *v * 10 + (**p - '0');
		(*p)++;
		n++;
	}
	if (digits)
		*digits = n;
	return n > 0;
}

static int separator(const char **p, const char *end, const char *seps)
{
	if (*p < end && **p && strchr(seps, **p)) {
		(*p)++;
		return 1;
	}
	return 0;
}

/*
 * A Jet date literal's text between the #s: month/day/year with a 4- or 2-digit year, optionally
 * followed by hours:minutes and :seconds (the code writes MM/dd/yyyy, MM/dd/yyyy HH:mm,
 * MM/dd/yyyy HH:mm:ss and MM/dd/yy HH:mm; '/' is .NET's culture date separator, so '-' and '.'
 * are taken too). Written as 'yyyy-MM-dd HH:mm:ss', always with the time, so that dates stored
 * that way compare with <, <=, >, >= as Jet's dates did. Returns 0 if the text is no such date.
 */
static int datelit(const char *p, const char *end, char out[32])
{
	int mo, d, y, yd, h = 0, mi = 0, s = 0;
	if (!number(&p, end, 2, &mo, NULL) || !separator(&p, end, "/-.")
	    || !number(&p, end, 2, &d, NULL) || !separator(&p, end, "/-.")
	    || !number(&p, end, 4, &y, &yd) || (yd != 2 && yd != 4))
		return 0;
	if (yd == 2)
		y += y < 30 ? 2000 : 1900;
	p = skipspace(p, end);
	if (p < end) {
		if (!number(&p, end, 2, &h, NULL) || !separator(&p, end, ":.")
		    || !number(&p, end, 2, &mi, NULL))
			return 0;
		if (separator(&p, end, ":.") && !number(&p, end, 2, &s, NULL))
			return 0;
		if (skipspace(p, end) != end)
			return 0;
	}
	if (mo < 1 || mo > 12 || d < 1 || d > 31 || h > 23 || mi > 59 || s > 59)
		return 0;
	snprintf(out, 32, "'%04d-%02d-%02d %02d:%02d:%02d'", y, mo, d, h, mi, s);
	return 1;
}

/*
 * Rewrites the Jet constructs the program's SQL uses:
 *  - #date# literals (datelit above);
 *  - SELECT [DISTINCT] TOP n ... at the start: TOP n is dropped and LIMIT n put at the end;
 *  - DELETE * FROM at the start: DELETE FROM;
 *  - the bare words Transaction (a table) and Index (a column), spelt so, which are keywords in
 *    SQLite: quoted as "Transaction" and "Index". The keywords TRANSACTION and INDEX in capitals
 *    stay keywords (CREATE INDEX).
 * Text in '...', "...", [...], `...` and -- comments is copied as it is. Returns a new string.
 */
static char *rewrite(const char *sql, SQLINTEGER len)
{
	const char *p = sql, *end = sql + (len == SQL_NTS ? (SQLINTEGER) strlen(sql) : len), *q;
	buf b = { NULL, 0, 0 };
	char limit[24] = "", date[32];
	size_t n;

	put(&b, "", 0);
	q = skipspace(p, end);
	if ((n = keyword(q, end, "SELECT")) != 0) {
		const char *t = skipspace(q + n, end), *u;
		size_t m = keyword(t, end, "DISTINCT");
		if (m)
			t = skipspace(t + m, end);
		if ((m = keyword(t, end, "TOP")) != 0) {
			int v, digits;
			u = skipspace(t + m, end);
			if (number(&u, end, 9, &v, &digits) && (u == end || !isword(*u))) {
				put(&b, p, t - p);
				snprintf(limit, sizeof limit, " LIMIT %d", v);
				p = u;
			}
		}
	} else if ((n = keyword(q, end, "DELETE")) != 0) {
		const char *t = skipspace(q + n, end);
		if (t < end && *t == '*' && keyword(skipspace(t + 1, end), end, "FROM")) {
			put(&b, p, q + n - p);
			p = t + 1;
		}
	}

	while (p < end) {
		char c = *p;
		if (c == '\'' || c == '"' || c == '[' || c == '`') {
			char close = c == '[' ? ']' : c;
			q = p + 1;
			while (q < end && *q != close)
				q++;
			q = q < end ? q + 1 : end;
			put(&b, p, q - p);
			p = q;
		} else if (c == '-' && p + 1 < end && p[1] == '-') {
			q = p;
			while (q < end && *q != '\n')
				q++;
			put(&b, p, q - p);
			p = q;
		} else if (c == '#' && (q = memchr(p + 1, '#', end - p - 1)) != NULL && datelit(p + 1, q, date)) {
			put(&b, date, strlen(date));
			p = q + 1;
		} else if (isword(c)) {
			q = p;
			while (q < end && isword(*q))
				q++;
			if ((q - p == 11 && strncmp(p, "Transaction", 11) == 0) || (q - p == 5 && strncmp(p, "Index", 5) == 0)) {
				put(&b, "\"", 1);
				put(&b, p, q - p);
				put(&b, "\"", 1);
			} else
				put(&b, p, q - p);
			p = q;
		} else {
			put(&b, p, 1);
			p++;
		}
	}

	if (limit[0]) {
		while (b.n > 0 && (isspace((unsigned char) b.s[b.n - 1]) || b.s[b.n - 1] == ';'))
			b.s[--b.n] = 0;
		put(&b, limit, strlen(limit));
	}
	return b.s;
}

/* ---- entry points that change something ---- */

SQLRETURN SQL_API SQLExecDirect(SQLHSTMT hstmt, SQLCHAR *sql, SQLINTEGER len)
{
	REAL(SQLExecDirect);
	char *s = rewrite((const char *) sql, len);
	SQLRETURN r = real(hstmt, (SQLCHAR *) s, SQL_NTS);
	free(s);
	return r;
}

SQLRETURN SQL_API SQLPrepare(SQLHSTMT hstmt, SQLCHAR *sql, SQLINTEGER len)
{
	REAL(SQLPrepare);
	char *s = rewrite((const char *) sql, len);
	SQLRETURN r = real(hstmt, (SQLCHAR *) s, SQL_NTS);
	free(s);
	return r;
}

SQLRETURN SQL_API SQLNativeSql(SQLHDBC hdbc, SQLCHAR *in, SQLINTEGER inlen, SQLCHAR *out, SQLINTEGER outmax, SQLINTEGER *outlen)
{
	REAL(SQLNativeSql);
	char *s = rewrite((const char *) in, inlen);
	SQLRETURN r = real(hdbc, (SQLCHAR *) s, SQL_NTS, out, outmax, outlen);
	free(s);
	return r;
}

/* Connection string: DBQ=<file> becomes Database=<file>;NoCreat=1, every other key passes. */
SQLRETURN SQL_API SQLDriverConnect(SQLHDBC hdbc, SQLHWND hwnd, SQLCHAR *in, SQLSMALLINT inlen,
	SQLCHAR *out, SQLSMALLINT outmax, SQLSMALLINT *outlen, SQLUSMALLINT completion)
{
	REAL(SQLDriverConnect);
	const char *p = (const char *) in, *end = p + (inlen == SQL_NTS ? (SQLSMALLINT) strlen(p) : inlen);
	buf b = { NULL, 0, 0 };
	SQLRETURN r;

	put(&b, "", 0);
	while (p < end) {
		const char *q = p;
		int brace = 0;
		while (q < end && (brace || *q != ';')) {
			if (*q == '{') brace = 1;
			else if (*q == '}') brace = 0;
			q++;
		}
		const char *k = skipspace(p, q);
		if (keyword(k, q, "DBQ") && *skipspace(k + 3, q) == '=') {
			put(&b, "Database", 8);
			put(&b, skipspace(k + 3, q), q - skipspace(k + 3, q));
			put(&b, ";NoCreat=1", 10);
		} else
			put(&b, p, q - p);
		if (q < end)
			put(&b, ";", 1);
		p = q < end ? q + 1 : end;
	}
	r = real(hdbc, hwnd, (SQLCHAR *) b.s, SQL_NTS, out, outmax, outlen, completion);
	free(b.s);
	return r;
}

/* ---- entry points handed on unchanged ---- */

FWD(SQLAllocHandle, (SQLSMALLINT t, SQLHANDLE in, SQLHANDLE *out), (t, in, out))
FWD(SQLFreeHandle, (SQLSMALLINT t, SQLHANDLE h), (t, h))
FWD(SQLSetEnvAttr, (SQLHENV h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER l), (h, a, v, l))
FWD(SQLGetEnvAttr, (SQLHENV h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER m, SQLINTEGER *l), (h, a, v, m, l))
FWD(SQLSetConnectAttr, (SQLHDBC h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER l), (h, a, v, l))
FWD(SQLGetConnectAttr, (SQLHDBC h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER m, SQLINTEGER *l), (h, a, v, m, l))
FWD(SQLSetStmtAttr, (SQLHSTMT h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER l), (h, a, v, l))
FWD(SQLGetStmtAttr, (SQLHSTMT h, SQLINTEGER a, SQLPOINTER v, SQLINTEGER m, SQLINTEGER *l), (h, a, v, m, l))
FWD(SQLConnect, (SQLHDBC h, SQLCHAR *dsn, SQLSMALLINT l1, SQLCHAR *uid, SQLSMALLINT l2, SQLCHAR *pwd, SQLSMALLINT l3),
	(h, dsn, l1, uid, l2, pwd, l3))
FWD(SQLDisconnect, (SQLHDBC h), (h))
FWD(SQLEndTran, (SQLSMALLINT t, SQLHANDLE h, SQLSMALLINT c), (t, h, c))
FWD(SQLGetInfo, (SQLHDBC h, SQLUSMALLINT i, SQLPOINTER v, SQLSMALLINT m, SQLSMALLINT *l), (h, i, v, m, l))
FWD(SQLGetFunctions, (SQLHDBC h, SQLUSMALLINT f, SQLUSMALLINT *s), (h, f, s))
FWD(SQLGetDiagRec, (SQLSMALLINT t, SQLHANDLE h, SQLSMALLINT r, SQLCHAR *st, SQLINTEGER *ne, SQLCHAR *m, SQLSMALLINT bl, SQLSMALLINT *tl),
	(t, h, r, st, ne, m, bl, tl))
FWD(SQLGetDiagField, (SQLSMALLINT t, SQLHANDLE h, SQLSMALLINT r, SQLSMALLINT f, SQLPOINTER v, SQLSMALLINT m, SQLSMALLINT *l),
	(t, h, r, f, v, m, l))
FWD(SQLError, (SQLHENV e, SQLHDBC c, SQLHSTMT s, SQLCHAR *st, SQLINTEGER *ne, SQLCHAR *m, SQLSMALLINT bl, SQLSMALLINT *tl),
	(e, c, s, st, ne, m, bl, tl))
FWD(SQLExecute, (SQLHSTMT h), (h))
FWD(SQLCancel, (SQLHSTMT h), (h))
FWD(SQLCloseCursor, (SQLHSTMT h), (h))
FWD(SQLFreeStmt, (SQLHSTMT h, SQLUSMALLINT o), (h, o))
FWD(SQLFetch, (SQLHSTMT h), (h))
FWD(SQLFetchScroll, (SQLHSTMT h, SQLSMALLINT o, SQLLEN n), (h, o, n))
FWD(SQLMoreResults, (SQLHSTMT h), (h))
FWD(SQLRowCount, (SQLHSTMT h, SQLLEN *n), (h, n))
FWD(SQLNumResultCols, (SQLHSTMT h, SQLSMALLINT *n), (h, n))
FWD(SQLNumParams, (SQLHSTMT h, SQLSMALLINT *n), (h, n))
FWD(SQLDescribeCol, (SQLHSTMT h, SQLUSMALLINT c, SQLCHAR *nm, SQLSMALLINT m, SQLSMALLINT *l, SQLSMALLINT *t, SQLULEN *sz, SQLSMALLINT *dd, SQLSMALLINT *nl),
	(h, c, nm, m, l, t, sz, dd, nl))
FWD(SQLColAttribute, (SQLHSTMT h, SQLUSMALLINT c, SQLUSMALLINT f, SQLPOINTER ca, SQLSMALLINT m, SQLSMALLINT *l, SQLLEN *na),
	(h, c, f, ca, m, l, na))
FWD(SQLBindCol, (SQLHSTMT h, SQLUSMALLINT c, SQLSMALLINT t, SQLPOINTER v, SQLLEN m, SQLLEN *l), (h, c, t, v, m, l))
FWD(SQLGetData, (SQLHSTMT h, SQLUSMALLINT c, SQLSMALLINT t, SQLPOINTER v, SQLLEN m, SQLLEN *l), (h, c, t, v, m, l))
FWD(SQLBindParameter, (SQLHSTMT h, SQLUSMALLINT i, SQLSMALLINT io, SQLSMALLINT ct, SQLSMALLINT st, SQLULEN sz, SQLSMALLINT dd, SQLPOINTER v, SQLLEN m, SQLLEN *l),
	(h, i, io, ct, st, sz, dd, v, m, l))
FWD(SQLDescribeParam, (SQLHSTMT h, SQLUSMALLINT i, SQLSMALLINT *t, SQLULEN *sz, SQLSMALLINT *dd, SQLSMALLINT *nl), (h, i, t, sz, dd, nl))
FWD(SQLParamData, (SQLHSTMT h, SQLPOINTER *v), (h, v))
FWD(SQLPutData, (SQLHSTMT h, SQLPOINTER v, SQLLEN l), (h, v, l))
FWD(SQLGetDescField, (SQLHDESC h, SQLSMALLINT r, SQLSMALLINT f, SQLPOINTER v, SQLINTEGER m, SQLINTEGER *l), (h, r, f, v, m, l))
FWD(SQLSetDescField, (SQLHDESC h, SQLSMALLINT r, SQLSMALLINT f, SQLPOINTER v, SQLINTEGER l), (h, r, f, v, l))
FWD(SQLGetTypeInfo, (SQLHSTMT h, SQLSMALLINT t), (h, t))
FWD(SQLTables, (SQLHSTMT h, SQLCHAR *c, SQLSMALLINT l1, SQLCHAR *s, SQLSMALLINT l2, SQLCHAR *t, SQLSMALLINT l3, SQLCHAR *ty, SQLSMALLINT l4),
	(h, c, l1, s, l2, t, l3, ty, l4))
FWD(SQLColumns, (SQLHSTMT h, SQLCHAR *c, SQLSMALLINT l1, SQLCHAR *s, SQLSMALLINT l2, SQLCHAR *t, SQLSMALLINT l3, SQLCHAR *cn, SQLSMALLINT l4),
	(h, c, l1, s, l2, t, l3, cn, l4))
FWD(SQLPrimaryKeys, (SQLHSTMT h, SQLCHAR *c, SQLSMALLINT l1, SQLCHAR *s, SQLSMALLINT l2, SQLCHAR *t, SQLSMALLINT l3),
	(h, c, l1, s, l2, t, l3))
FWD(SQLSpecialColumns, (SQLHSTMT h, SQLUSMALLINT i, SQLCHAR *c, SQLSMALLINT l1, SQLCHAR *s, SQLSMALLINT l2, SQLCHAR *t, SQLSMALLINT l3, SQLUSMALLINT sc, SQLUSMALLINT nl),
	(h, i, c, l1, s, l2, t, l3, sc, nl))
FWD(SQLStatistics, (SQLHSTMT h, SQLCHAR *c, SQLSMALLINT l1, SQLCHAR *s, SQLSMALLINT l2, SQLCHAR *t, SQLSMALLINT l3, SQLUSMALLINT u, SQLUSMALLINT r),
	(h, c, l1, s, l2, t, l3, u, r))
FWD(SQLProcedures, (SQLHSTMT h, SQLCHAR *c, SQLSMALLINT l1, SQLCHAR *s, SQLSMALLINT l2, SQLCHAR *p, SQLSMALLINT l3),
	(h, c, l1, s, l2, p, l3))
FWD(SQLProcedureColumns, (SQLHSTMT h, SQLCHAR *c, SQLSMALLINT l1, SQLCHAR *s, SQLSMALLINT l2, SQLCHAR *p, SQLSMALLINT l3, SQLCHAR *cn, SQLSMALLINT l4),
	(h, c, l1, s, l2, p, l3, cn, l4))
