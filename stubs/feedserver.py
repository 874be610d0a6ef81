#!/usr/bin/env python3
"""Stand-in for the news site's feed servers: an HTTP proxy on 127.0.0.1 that answers GET http://HOST/PATH
with the file feeds/HOST/PATH as RSS, or 404. Prints its port, then serves."""
import http.server, os, urllib.parse

FEEDS = os.path.join(os.path.dirname(os.path.abspath(__file__)), 'feeds')


class FeedProxy(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        url = urllib.parse.urlsplit(self.path)
        path = os.path.normpath(os.path.join(FEEDS, url.hostname or '', url.path.lstrip('/')))
        found = path.startswith(FEEDS + os.sep) and os.path.isfile(path)
        body = open(path, 'rb').read() if found else b'Not Found'
        self.send_response(200 if found else 404)
        self.send_header('Content-Type', 'application/rss+xml; charset=utf-8')
        self.send_header('Content-Length', str(len(body)))
        self.end_headers()
        self.wfile.write(body)

    def log_message(self, *args):
        pass


server = http.server.ThreadingHTTPServer(('127.0.0.1', 0), FeedProxy)
print(server.server_address[1], flush=True)
server.serve_forever()
