#!/usr/bin/env python3
"""Stand-in for the vendor's update server, which can't be reached from here.

It is an HTTP proxy on 127.0.0.1. The program reaches it through the proxy setting that
WebClient honours under Mono (the http_proxy environment variable), so no code names an address:

    http_proxy=http://127.0.0.1:PORT mono Premises2009.exe

It answers two pages, whatever host the request names:
    /Software/getversion.asp   the text of --version-file (surrounding white space dropped)
    /Files/p2009.upd           the bytes of --download-file
and refuses every other page with 403, the licence and registration pages among them, so the
licence check stays in force. The files are read at each request.
"""
import argparse
import http.server
import sys
import urllib.parse

PAGES = {"/software/getversion.asp": "version_file", "/files/p2009.upd": "download_file"}


def main():
    ap = argparse.ArgumentParser(description="Stand-in for the update server (an HTTP proxy on 127.0.0.1).")
    ap.add_argument("--port", type=int, default=8631, help="port to listen on; 0 picks a free one")
    ap.add_argument("--version-file", required=True, help="file holding the latest version, e.g. 2009.2")
    ap.add_argument("--download-file", required=True, help="file sent as the update")
    args = ap.parse_args()

    class Handler(http.server.BaseHTTPRequestHandler):
        def do_GET(self):
            page = PAGES.get(urllib.parse.urlsplit(self.path).path.lower())
            if page is None:
                self.send_error(403, "Refused by the update stand-in")
                return
            try:
                with open(getattr(args, page), "rb") as f:
                    body = f.read()
            except OSError:
                self.send_error(404, "File not given to the update stand-in")
                return
            if page == "version_file":
                body = body.strip()
            self.send_response(200)
            self.send_header("Content-Type", "application/octet-stream")
            self.send_header("Content-Length", str(len(body)))
            self.end_headers()
            self.wfile.write(body)

        def do_POST(self):
            self.send_error(403, "Refused by the update stand-in")

        do_CONNECT = do_PUT = do_DELETE = do_HEAD = do_POST

    server = http.server.ThreadingHTTPServer(("127.0.0.1", args.port), Handler)
    print("update stand-in on 127.0.0.1:%d" % server.server_address[1], flush=True)
    try:
        server.serve_forever()
    except KeyboardInterrupt:
        pass
    sys.exit(0)


if __name__ == "__main__":
    main()
