#!/usr/bin/env python3
"""Stand-in for the spreadsheet service's CSV export, for local runs and tests; not the service.

Serves GET /spreadsheets/d/<id>/gviz/tq?tqx=out:csv&sheet=<name> from FOLDER/<id>/<name>.csv and
answers 404 for a sheet that it doesn't hold. Usage: sheet_server.py FOLDER [PORT]; it listens on
127.0.0.1 (PORT 0 picks a free one) and prints the port that it listens on.
"""
import os
import sys
from http.server import BaseHTTPRequestHandler, HTTPServer
from urllib.parse import parse_qs, urlsplit


class Handler(BaseHTTPRequestHandler):
    def do_GET(self):
        url = urlsplit(self.path)
        parts = url.path.strip("/").split("/")
        query = parse_qs(url.query)
        path = None
        if len(parts) == 5 and parts[:2] == ["spreadsheets", "d"] and parts[3:] == ["gviz", "tq"] \
                and query.get("tqx") == ["out:csv"] and "sheet" in query:
            path = os.path.join(sys.argv[1], parts[2], query["sheet"][0] + ".csv")
        if path is None or not os.path.isfile(path):
            self.send_error(404, "No such sheet")
            return
        with open(path, "rb") as f:
            body = f.read()
        self.send_response(200)
        self.send_header("Content-Type", "text/csv; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = HTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 8080), Handler)
print(server.server_address[1], flush=True)
server.serve_forever()
