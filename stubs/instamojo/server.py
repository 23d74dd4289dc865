#!/usr/bin/env python3
"""Stand-in for the Instamojo payment gateway API (v2), for local runs only.

Instamojo is a billing service that cannot be reached here. This server answers the two calls
the site makes, as Instamojo shapes them, and keeps everything in memory:
  POST /oauth2/token/          client_credentials for the client id/secret it was started with -> access_token
  POST /v2/payment_requests/   with a token it issued -> 201 with the new request (status Pending)
  GET  /@touchbase/<id>/       the request's long URL: shows the request, and that it is unpaid while Pending
  GET  /v2/payments/<id>/      with a token it issued -> the payment, or 404 for one it does not hold
Nothing here takes a payment: every request stays Pending unless a test's own call,
  POST /test/payment_requests/<id>/pay, credits a payment of it (-> {"payment_id": ...}).
Usage: python3 server.py --port 8481 --client-id ID --client-secret SECRET
"""
import argparse, datetime, html, json, re, secrets, threading, uuid
from decimal import Decimal, InvalidOperation
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import parse_qs

TOKENS = set()
REQUESTS = {}
PAYMENTS = {}
LOCK = threading.Lock()
ARGS = None
PHONE = re.compile(r"^(\+91)?[6-9]\d{9}$")


def now():
    return datetime.datetime.now(datetime.timezone.utc).strftime("%Y-%m-%dT%H:%M:%S.%fZ")


class Handler(BaseHTTPRequestHandler):
    protocol_version = "HTTP/1.1"  # every answer has its length: connections are kept, as callers expect
    disable_nagle_algorithm = True
    def base(self):
        return "http://" + (self.headers.get("Host") or "127.0.0.1:%d" % ARGS.port) + "/"

    def send(self, code, body, ctype="application/json"):
        data = (json.dumps(body) if ctype == "application/json" else body).encode()
        self.send_response(code)
        self.send_header("Content-Type", ctype + "; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def form(self):
        n = int(self.headers.get("Content-Length") or 0)
        q = parse_qs(self.rfile.read(n).decode(), keep_blank_values=True)
        return {k: v[0] for k, v in q.items()}

    def authorized(self):
        auth = self.headers.get("Authorization", "")
        with LOCK:
            return auth.startswith("Bearer ") and auth[7:] in TOKENS

    def do_POST(self):
        f = self.form()
        m = re.match(r"^/test/payment_requests/([0-9a-f]+)/pay$", self.path)
        if m:
            with LOCK:
                req = REQUESTS.get(m.group(1))
                if not req:
                    return self.send(404, {"success": False, "message": "Not found."})
                pid = "MOJO" + secrets.token_hex(8).upper()
                PAYMENTS[pid] = {
                    "id": pid, "status": True, "currency": "INR", "amount": req["amount"], "name": req["buyer_name"],
                    "email": req["email"], "phone": req["phone"], "payment_request": req["resource_uri"],
                    "created_at": now(), "updated_at": now(), "resource_uri": self.base() + "v2/payments/" + pid + "/",
                }
                req["status"] = "Completed"
                req["payments"].append(PAYMENTS[pid]["resource_uri"])
            return self.send(200, {"payment_id": pid})
        if self.path == "/oauth2/token/":
            if (f.get("grant_type") == "client_credentials" and f.get("client_id") == ARGS.client_id
                    and f.get("client_secret") == ARGS.client_secret):
                tok = secrets.token_hex(16)
                with LOCK:
                    TOKENS.add(tok)
                return self.send(200, {"access_token": tok, "token_type": "Bearer",
                                       "expires_in": 36000, "scope": "payment-requests:read payment-requests:write"})
            return self.send(401, {"error": "invalid_client"})
        if self.path == "/v2/payment_requests/":
            if not self.authorized():
                return self.send(401, {"success": False, "message": "Authentication credentials were not provided."})
            errors = {}
            try:
                amount = Decimal(f.get("amount", ""))
                if not (Decimal(9) <= amount <= Decimal(200000)):
                    errors["amount"] = ["Amount should be between 9 and 200000."]
            except InvalidOperation:
                errors["amount"] = ["A valid number is required."]
            phone = f.get("phone", "")
            if phone and not PHONE.match(phone):
                errors["phone"] = ["Enter a valid phone number."]
            if not f.get("purpose"):
                errors["purpose"] = ["This field may not be blank."]
            if errors:
                return self.send(400, {"success": False, "message": errors})
            rid = uuid.uuid4().hex
            t = now()
            flag = lambda k: f.get(k, "false").lower() == "true"
            req = {
                "id": rid, "user": self.base() + "v2/users/" + ARGS.client_id + "/",
                "phone": phone, "email": f.get("email", ""), "buyer_name": f.get("buyer_name", ""),
                "amount": "%.2f" % amount, "purpose": f.get("purpose"), "status": "Pending", "payments": [],
                "send_sms": flag("send_sms"), "send_email": flag("send_email"),
                "sms_status": None, "email_status": None, "shorturl": None,
                "longurl": self.base() + "@touchbase/" + rid + "/",
                "redirect_url": f.get("redirect_url", ""), "webhook": f.get("webhook", ""),
                "scheduled_at": None, "expires_at": None,
                "allow_repeated_payments": flag("allow_repeated_payments"), "mark_fulfilled": True,
                "customer_id": None, "created_at": t, "modified_at": t,
                "resource_uri": self.base() + "v2/payment_requests/" + rid + "/",
            }
            with LOCK:
                REQUESTS[rid] = req
            return self.send(201, req)
        self.send(404, {"success": False, "message": "Not found."})

    def do_GET(self):
        m = re.match(r"^/v2/payments/([^/]+)/$", self.path)
        if m:
            if not self.authorized():
                return self.send(401, {"success": False, "message": "Authentication credentials were not provided."})
            with LOCK:
                pay = PAYMENTS.get(m.group(1))
            return self.send(200, pay) if pay else self.send(404, {"success": False, "message": "Not found."})
        m = re.match(r"^/@touchbase/([0-9a-f]+)/?$", self.path)
        with LOCK:
            req = REQUESTS.get(m.group(1)) if m else None
        if not req:
            return self.send(404, {"success": False, "message": "Not found."})
        rows = "".join("<tr><th>%s</th><td>%s</td></tr>" % (k, html.escape(str(req[k])))
                       for k in ("id", "purpose", "amount", "buyer_name", "email", "phone", "status", "redirect_url"))
        page = ("<!DOCTYPE html><html><head><title>Instamojo stand-in</title></head><body>"
                "<h1>Payment request (Instamojo stand-in)</h1><table>%s</table>%s</body></html>" % (rows,
                "<p id=\"unpaid\">This request is unpaid. This stand-in takes no payments.</p>" if req["status"] == "Pending" else ""))
        self.send(200, page, "text/html")


if __name__ == "__main__":
    ap = argparse.ArgumentParser(description="Instamojo API stand-in")
    ap.add_argument("--port", type=int, default=8481)
    ap.add_argument("--client-id", required=True)
    ap.add_argument("--client-secret", required=True)
    ARGS = ap.parse_args()
    ThreadingHTTPServer(("127.0.0.1", ARGS.port), Handler).serve_forever()
