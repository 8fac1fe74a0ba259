#!/usr/bin/env python3
# 更新サーバーの代わり (スタブ)。本物の更新サーバーはここでは使えないので、
# 127.0.0.1 で待ち受け、どのパスにも「release=最新バージョン番号」の行を返す。
# 使い方: python3 stubs/update_server.py 最新バージョン番号 [ポート番号 (省略時は空いているポート)]
# 起動すると、STATIONEDITOR_UPDATE_URL に設定するアドレスを1行目に表示する。
import http.server
import sys

latest = sys.argv[1]


class Handler(http.server.BaseHTTPRequestHandler):
    def do_GET(self):
        body = ("release=" + latest + "\n").encode("utf-8")
        self.send_response(200)
        self.send_header("Content-Type", "text/plain; charset=utf-8")
        self.send_header("Content-Length", str(len(body)))
        self.end_headers()
        self.wfile.write(body)


server = http.server.HTTPServer(("127.0.0.1", int(sys.argv[2]) if len(sys.argv) > 2 else 0), Handler)
print("http://127.0.0.1:%d/" % server.server_port, flush=True)
server.serve_forever()
