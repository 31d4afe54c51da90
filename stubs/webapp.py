#!/usr/bin/env python3
"""Stand-in for the web application that uses the scanner module.

GET / serves a page whose button sends StartScan over the module's web socket, with a new
identifier and this server's own address as HostAddress. POST / takes the module's uploads
(JSON {"Identifier": ..., "Image": base64 JPEG}): each page is kept as
<out>/<identifier>-<page number>.jpg, and the end signal (Image null) is printed and noted in
<out>/<identifier>.done with the number of pages.

Usage: webapp.py [--port 8000] [--ws-port 8181] [--out scans]
"""
import argparse
import base64
import collections
import http.server
import json
import os

PAGE = """<!doctype html>
<meta charset="utf-8">
<title>Skanning</title>
<button id="scan">Skann</button>
<pre id="log"></pre>
<script>
const log = text => document.getElementById("log").textContent += text + "\\n";
const socket = new WebSocket("ws://localhost:%d/");
socket.onopen = () => log("Koblet til skannermodulen");
socket.onclose = () => log("Ingen forbindelse med skannermodulen");
document.getElementById("scan").onclick = () => {
  const identifier = crypto.randomUUID();
  socket.send(JSON.stringify({Command: "StartScan", Identifier: identifier, HostAddress: location.origin + "/"}));
  log("StartScan " + identifier);
};
</script>
"""


class WebApplication(http.server.BaseHTTPRequestHandler):
    pages = collections.Counter()

    def do_GET(self):
        self.answer(200, (PAGE % options.ws_port).encode(), "text/html; charset=utf-8")

    def do_POST(self):
        upload = json.loads(self.rfile.read(int(self.headers["Content-Length"])))
        identifier = upload["Identifier"]
        if upload["Image"] is None:
            with open(os.path.join(options.out, identifier + ".done"), "w") as done:
                done.write("%d\n" % self.pages[identifier])
            print("Skanning %s ferdig: %d sider" % (identifier, self.pages[identifier]), flush=True)
        else:
            self.pages[identifier] += 1
            name = os.path.join(options.out, "%s-%d.jpg" % (identifier, self.pages[identifier]))
            with open(name, "wb") as page:
                page.write(base64.b64decode(upload["Image"]))
            print("Mottok " + name, flush=True)
        self.answer(200, b"OK", "text/plain")

    def answer(self, status, body, content_type):
        self.send_response(status)
        self.send_header("Content-Type", content_type)
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


if __name__ == "__main__":
    parser = argparse.ArgumentParser(description="Stand-in for the web application.")
    parser.add_argument("--port", type=int, default=8000)
    parser.add_argument("--ws-port", type=int, default=8181, help="the module's WebSocketPort setting")
    parser.add_argument("--out", default="scans")
    options = parser.parse_args()
    os.makedirs(options.out, exist_ok=True)
    print("Web-applikasjonen: http://localhost:%d/" % options.port, flush=True)
    http.server.ThreadingHTTPServer(("localhost", options.port), WebApplication).serve_forever()
