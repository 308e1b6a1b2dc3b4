#!/usr/bin/env python3
# Stand-in for the poe.ninja item overview API, for trying elvovan.exe where poe.ninja can't be reached.
# Usage: python3 stubs/ninja.py FOLDER PORT
# Listens on 127.0.0.1:PORT and answers a GET of .../itemoverview?league=L&type=T with FOLDER/T.json,
# 404 when there is none. The league is not looked at.
import http.server, os, sys, urllib.parse

folder, port = sys.argv[1], int(sys.argv[2])

class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlparse(self.path)
        kind = urllib.parse.parse_qs(url.query).get("type", [""])[0]
        path = os.path.join(folder, os.path.basename(kind) + ".json")
        if not url.path.endswith("/itemoverview") or not kind or not os.path.isfile(path):
            self.send_error(404)
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "application/json; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)

http.server.HTTPServer(("127.0.0.1", port), Handler).serve_forever()
