#!/usr/bin/env python3
"""Stand-in for Cashfree Payments (PG orders API, API version 2023-08-01, and the v3 checkout script).

Cashfree can't be reached here and is a billing service, so the site's CashfreeURL points here.
  POST /pg/orders             create an order (checks x-client-id, x-client-secret, x-api-version);
                              400 with a message for an order Cashfree would refuse (amount under 1, ...)
  GET  /pg/orders/{order_id}  fetch an order (404 for an unknown one)
  GET  /js/v3/cashfree.js     checkout script: Cashfree({mode}).checkout({paymentSessionId}) opens this
                              server's own page for the session, which shows the order unpaid
  GET  /checkout/{session}    that page
  POST /test/orders/{order_id}/pay   test-only: marks the order PAID (same credentials headers)
Orders live in memory and stay unpaid unless a test marks them. Nothing here calls Cashfree's hosts.
"""
import argparse, html, json, re, secrets, threading, time
from http.server import BaseHTTPRequestHandler, ThreadingHTTPServer
from urllib.parse import unquote, urlsplit

ORDERS = {}      # order_id -> order dict
SESSIONS = {}    # payment_session_id -> order_id
LOCK = threading.Lock()
NEXT_CF_ID = [5000000]
ARGS = None
API_VERSIONS = {"2022-09-01", "2023-08-01", "2025-01-01"}
ID_RE = re.compile(r"^[A-Za-z0-9_-]{1,50}$")


def error(message, code, etype="invalid_request_error"):
    return {"message": message, "code": code, "type": etype}


def validate(body):
    if not isinstance(body, dict):
        return error("request body is not valid json", "request_invalid")
    oid = body.get("order_id")
    if oid is not None and (not isinstance(oid, str) or not ID_RE.match(oid)):
        return error("order_id : should be alphanumeric and can contain _ or -, max 50 characters", "order_id_invalid")
    amount = body.get("order_amount")
    if amount is None:
        return error("order_amount : is missing in the request", "order_amount_missing")
    if not isinstance(amount, (int, float)) or isinstance(amount, bool) or amount < 1:
        return error("order_amount : must be greater than or equal to 1.00", "order_amount_invalid")
    if body.get("order_currency") not in ("INR",):
        return error("order_currency : is not supported", "order_currency_invalid")
    cust = body.get("customer_details")
    if not isinstance(cust, dict):
        return error("customer_details : is missing in the request", "customer_details_missing")
    cid = cust.get("customer_id")
    if not cid:
        return error("customer_details.customer_id : is missing in the request", "customer_id_missing")
    if not isinstance(cid, str) or not ID_RE.match(cid):
        return error("customer_details.customer_id : should be alphanumeric and can contain _ or -, max 50 characters", "customer_id_invalid")
    phone = cust.get("customer_phone")
    if not phone:
        return error("customer_details.customer_phone : is missing in the request", "customer_phone_missing")
    if not isinstance(phone, str) or not re.match(r"^\+?[0-9]{10,14}$", phone):
        return error("customer_details.customer_phone : should be a valid phone number", "customer_phone_invalid")
    email = cust.get("customer_email")
    if email is not None and (not isinstance(email, str) or not re.match(r"^[^@\s]+@[^@\s]+\.[^@\s]+$", email)):
        return error("customer_details.customer_email : should be a valid email", "customer_email_invalid")
    return None


class Handler(BaseHTTPRequestHandler):
    server_version = "CashfreeStandIn/1"

    def log_message(self, fmt, *a):
        pass

    def send(self, status, payload, ctype="application/json"):
        data = (json.dumps(payload) if ctype == "application/json" else payload).encode("utf-8")
        self.send_response(status)
        self.send_header("Content-Type", ctype + "; charset=utf-8")
        self.send_header("Content-Length", str(len(data)))
        self.end_headers()
        self.wfile.write(data)

    def authorised(self):
        if self.headers.get("x-client-id") != ARGS.client_id or self.headers.get("x-client-secret") != ARGS.client_secret:
            self.send(401, error("authentication Failed", "request_failed", "authentication_error"))
            return False
        if not self.headers.get("x-api-version"):
            self.send(400, error("x-api-version : is missing in the request", "request_failed"))
            return False
        if self.headers.get("x-api-version") not in API_VERSIONS:
            self.send(400, error("x-api-version : is not a valid version", "request_failed"))
            return False
        return True

    def do_GET(self):
        path = urlsplit(self.path).path
        m = re.match(r"^/pg/orders/([^/]+)$", path)
        if m:
            if not self.authorised():
                return
            with LOCK:
                order = ORDERS.get(unquote(m.group(1)))
                order = dict(order) if order else None
            if order is None:
                return self.send(404, error("order not found", "order_not_found"))
            return self.send(200, order)
        if path == "/js/v3/cashfree.js":
            base = "http://" + (self.headers.get("Host") or "127.0.0.1:%d" % ARGS.port)
            return self.send(200, CHECKOUT_JS.replace("__BASE__", base), "application/javascript")
        m = re.match(r"^/checkout/([^/]+)$", path)
        if m:
            with LOCK:
                order = ORDERS.get(SESSIONS.get(unquote(m.group(1)), ""))
                order = dict(order) if order else None
            if order is None:
                return self.send(404, "<!DOCTYPE html><html><body><h1>Cashfree stand-in</h1><p>Unknown payment session.</p></body></html>", "text/html")
            e = lambda v: html.escape(str(v if v is not None else ""))
            ret = (order.get("order_meta") or {}).get("return_url") or ""
            page = ("<!DOCTYPE html><html><head><title>Cashfree stand-in checkout</title></head><body>"
                    "<h1>Cashfree stand-in checkout</h1><p>No payment can be made here.</p>"
                    "<p>Order <b id='order_id'>%s</b> (cf_order_id %s), amount <b id='order_amount'>%s %s</b></p>"
                    "<p>Customer: %s</p><p>Status: <b id='order_status'>%s</b>%s</p>"
                    "%s</body></html>") % (
                e(order["order_id"]), e(order["cf_order_id"]), e(order["order_currency"]), e(order["order_amount"]),
                e(order["customer_details"].get("customer_name")), e(order["order_status"]),
                "" if order["order_status"] == "PAID" else " (not paid)",
                ("<p><a id='return' href='%s'>Return to merchant</a></p>" % e(ret)) if ret else "")
            return self.send(200, page, "text/html")
        self.send(404, error("not found", "not_found"))

    def do_POST(self):
        path = urlsplit(self.path).path
        length = int(self.headers.get("Content-Length") or 0)
        raw = self.rfile.read(length) if length else b""
        if path == "/pg/orders":
            if not self.authorised():
                return
            try:
                body = json.loads(raw.decode("utf-8") or "null")
            except ValueError:
                body = None
            problem = validate(body)
            if problem:
                return self.send(400, problem)
            with LOCK:
                oid = body.get("order_id") or "order_" + secrets.token_hex(8)
                if oid in ORDERS:
                    return self.send(409, error("order with same id is already present", "order_already_exists"))
                NEXT_CF_ID[0] += 1
                now = time.strftime("%Y-%m-%dT%H:%M:%S+05:30")
                order = {
                    "cf_order_id": str(NEXT_CF_ID[0]),
                    "order_id": oid,
                    "entity": "order",
                    "order_currency": body["order_currency"],
                    "order_amount": body["order_amount"],
                    "order_status": "ACTIVE",
                    "payment_session_id": "session_" + secrets.token_urlsafe(24),
                    "order_expiry_time": time.strftime("%Y-%m-%dT%H:%M:%S+05:30", time.localtime(time.time() + 30 * 86400)),
                    "order_note": body.get("order_note"),
                    "created_at": now,
                    "customer_details": body["customer_details"],
                    "order_meta": body.get("order_meta") or {},
                    "order_tags": body.get("order_tags"),
                }
                ORDERS[oid] = order
                SESSIONS[order["payment_session_id"]] = oid
                return self.send(200, dict(order))
        m = re.match(r"^/test/orders/([^/]+)/pay$", path)
        if m:
            if not self.authorised():
                return
            with LOCK:
                order = ORDERS.get(unquote(m.group(1)))
                if order is None:
                    return self.send(404, error("order not found", "order_not_found"))
                order["order_status"] = "PAID"
                return self.send(200, dict(order))
        self.send(404, error("not found", "not_found"))


CHECKOUT_JS = """// Stand-in for Cashfree's checkout script (sdk.cashfree.com/js/v3/cashfree.js).
// checkout() opens the stand-in's own page for the payment session; no payment can be made there.
(function () {
  var base = "__BASE__";
  window.Cashfree = function (options) {
    var mode = (options && options.mode) || "sandbox";
    return {
      mode: mode,
      checkout: function (opts) {
        var url = base + "/checkout/" + encodeURIComponent((opts && opts.paymentSessionId) || "");
        if (opts && opts.redirectTarget === "_blank") { window.open(url); } else { window.location.href = url; }
        return Promise.resolve({ redirect: true });
      }
    };
  };
})();
"""


def main():
    global ARGS
    p = argparse.ArgumentParser(description="Cashfree stand-in")
    p.add_argument("--port", type=int, default=8482)
    p.add_argument("--client-id", required=True)
    p.add_argument("--client-secret", required=True)
    ARGS = p.parse_args()
    ThreadingHTTPServer(("127.0.0.1", ARGS.port), Handler).serve_forever()


if __name__ == "__main__":
    main()
