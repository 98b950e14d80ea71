#!/usr/bin/env python3
"""Stand-in for the vendor's licence web service, which cannot be had here.

It speaks the SOAP that src/Service1.cs sends, on 127.0.0.1 only. It holds no registration and issues
no key, so it always refuses: IsRegistered answers 0, and KeyVerify never answers "valid"; asked for
a trial key (TRAILPRODUCT-KEYCODE) it hands out none, an empty answer.
Usage: python3 stubs/licence_service.py [PORT]   (18731 by default, the port in src/App.config)
"""
import sys
import xml.etree.ElementTree as ET
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from xml.sax.saxutils import escape

SOAP = "http://schemas.xmlsoap.org/soap/envelope/"
SERVICE = "http://tempuri.org/"


def answer(operation, args):
    if operation == "IsRegistered":
        return "0"
    if operation == "KeyVerify":
        return "" if args.get("key") == "TRAILPRODUCT-KEYCODE" else "invalid"
    raise KeyError(operation)


class Handler(BaseHTTPRequestHandler):
    def do_POST(self):
        body = ET.fromstring(self.rfile.read(int(self.headers["Content-Length"]))).find(f"{{{SOAP}}}Body")
        call = body[0]
        operation = call.tag.split("}")[-1]
        args = {arg.tag.split("}")[-1]: arg.text or "" for arg in call}
        try:
            result = answer(operation, args)
            content = (f'<{operation}Response xmlns="{SERVICE}"><{operation}Result>{escape(result)}'
                       f'</{operation}Result></{operation}Response>')
            status = 200
        except KeyError:
            content = f"<soap:Fault><faultcode>soap:Client</faultcode><faultstring>No operation {escape(operation)}</faultstring></soap:Fault>"
            status = 500
        reply = (f'<?xml version="1.0" encoding="utf-8"?><soap:Envelope xmlns:soap="{SOAP}">'
                 f"<soap:Body>{content}</soap:Body></soap:Envelope>").encode()
        self.send_response(status)
        self.send_header("Content-Type", "text/xml; charset=utf-8")
        self.send_header("Content-Length", str(len(reply)))
        self.end_headers()
        self.wfile.write(reply)


if __name__ == "__main__":
    port = int(sys.argv[1]) if len(sys.argv) > 1 else 18731
    ThreadingHTTPServer(("127.0.0.1", port), Handler).serve_forever()
