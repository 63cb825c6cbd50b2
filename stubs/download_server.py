# Stand-in for the game's download server (cdn.example): serves the files of the folder it runs in
# by the path of the URL asked for, so the example reaches it through the proxy setting.
import http.server
import sys
import urllib.parse


class Handler(http.server.SimpleHTTPRequestHandler):
    # Through a proxy the request names the whole URL; only its path picks the file.
    def translate_path(self, path):
        return super().translate_path(urllib.parse.urlsplit(path).path)


port = int(sys.argv[1]) if len(sys.argv) > 1 else 8000
http.server.ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
