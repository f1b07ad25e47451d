#!/usr/bin/env python3
"""Stand-in for the tax portal's invoice site (faturas.portaldasfinancas.gov.pt) and its login
site (www.acesso.gov.pt), which can't be reached from here. Both hosts are served on one
127.0.0.1 port over HTTPS with a self-signed certificate made at start; stubs/chrome/launcher.sh
sends Chrome's requests for the two hosts here.

Usage: portal.py PORT DATA.json

DATA.json is read again on every request:
{"contribuintes": [{"nif": "...", "password": "...", "faturas": [
  {"idDocumento": 1, "nifEmitente": "...", "nomeEmitente": "...", "tipoDocumento": "...",
   "numDocumento": "...", "estadoDocumento": "...", "dataEmissaoDocumento": "yyyy-MM-dd",
   "linhas": [{"valorTotal": 12300, "indicadorDebitoCredito": "C", "taxaIva": 2300, "valorIva": 2300}]}]}]}
"""
import datetime
import html
import http.server
import json
import os
import secrets
import ssl
import subprocess
import sys
import tempfile
import urllib.parse

FATURAS = "faturas.portaldasfinancas.gov.pt"
ACESSO = "www.acesso.gov.pt"
MAX_LINHAS = 300
sessoes = {}  # session token -> the taxpayer's NIF


def contribuintes():
    with open(DATA, encoding="utf-8") as f:
        return json.load(f)["contribuintes"]


def contribuinte(nif):
    return next((c for c in contribuintes() if c["nif"] == nif), None)


def pagina_login(erro=""):
    return f"""<html><head><title>Autenticação</title></head><body>
<div><div><main>
<div><h1>Portal das Finanças</h1></div>
<div>
 <div><h2>Autenticação</h2></div>
 <div>
  <div>
   <div><div><div>
    <button type="button" onclick="document.getElementById('cc').style.display='block'">Cartão de Cidadão</button>
    <button type="button" onclick="document.getElementById('login').style.display='block'">NIF</button>
   </div></div></div>
  </div>
  <div id="cc" style="display:none">Leitor de cartão não encontrado.</div>
  <form id="login" method="post" action="/jsp/submissaoFormularioLogin" style="display:none">
   {erro}
   <input type="text" name="username">
   <input type="password" name="password">
   <button type="submit">Autenticar</button>
  </form>
 </div>
</div>
</main></div></div>
</body></html>"""


def pagina_detalhe(fatura):
    linhas = json.dumps([{k: l[k] for k in ("valorTotal", "indicadorDebitoCredito", "taxaIva", "valorIva")}
                         for l in fatura["linhas"]])
    e = lambda k: html.escape(str(fatura[k]))
    return f"""<html><head><title>Detalhe do documento</title></head><body>
<span id="nifEmitente">{e("nifEmitente")}</span>
<span id="tipoDocumento">{e("tipoDocumento")}</span>
<span id="numDocumento">{e("numDocumento")}</span>
<input id="estadoDocumento" value="{e("estadoDocumento")}" readonly>
<script>var dadosLinhasDocumento = {linhas};</script>
</body></html>"""


def lista(nif, query):
    """The session's invoices in the date range (both ends included), from one issuer when
    filtered; at most MAX_LINHAS rows. Bad dates give JSON without "linhas"."""
    try:
        inicio = datetime.date.fromisoformat(query["dataInicioFilter"][0])
        fim = datetime.date.fromisoformat(query["dataFimFilter"][0])
    except (KeyError, ValueError):
        return {"success": False, "messages": {"error": ["Datas inválidas."]}}
    emitente = query.get("nifEmitenteFilter", [""])[0]
    linhas = [{"idDocumento": f["idDocumento"], "dataEmissaoDocumento": f["dataEmissaoDocumento"],
               "nomeEmitente": f["nomeEmitente"], "nifEmitente": f["nifEmitente"]}
              for f in contribuinte(nif)["faturas"]
              if inicio <= datetime.date.fromisoformat(f["dataEmissaoDocumento"]) <= fim
              and (not emitente or f["nifEmitente"] == emitente)]
    return {"success": True, "linhas": linhas[:MAX_LINHAS]}


class Portal(http.server.BaseHTTPRequestHandler):
    def responder(self, corpo, tipo="text/html; charset=utf-8", estado=200, cabecalhos=()):
        dados = corpo.encode("utf-8")
        self.send_response(estado)
        self.send_header("Content-Type", tipo)
        self.send_header("Content-Length", str(len(dados)))
        for k, v in cabecalhos:
            self.send_header(k, v)
        self.end_headers()
        self.wfile.write(dados)

    def sessao(self):
        for parte in self.headers.get("Cookie", "").split(";"):
            nome, _, valor = parte.strip().partition("=")
            if nome == "sessao" and valor in sessoes:
                return valor
        return None

    def do_GET(self):
        host = self.headers.get("Host", "").split(":")[0]
        url = urllib.parse.urlsplit(self.path)
        query = urllib.parse.parse_qs(url.query)
        if host == ACESSO and url.path == "/jsp/loginRedirectForm.jsp":
            return self.responder(pagina_login())
        if host != FATURAS:
            return self.responder("<html><body>Não encontrado.</body></html>", estado=404)
        if url.path == "/logoutSA.action":
            sessoes.pop(self.sessao(), None)
            return self.responder("<html><body>Sessão terminada.</body></html>",
                                  cabecalhos=[("Set-Cookie", "sessao=; Path=/; Max-Age=0")])
        token = self.sessao()
        cabecalhos = []
        if url.path == "/painelAdquirente.action" and query.get("sessao", [""])[0] in sessoes:
            token = query["sessao"][0]
            cabecalhos = [("Set-Cookie", f"sessao={token}; Path=/; Secure")]
        if token is None:
            if url.path.startswith("/json/"):
                return self.responder(json.dumps({"success": False, "messages": {"error": ["Sessão expirada."]}}),
                                      "application/json; charset=utf-8")
            return self.responder(pagina_login())
        nif = sessoes[token]
        if url.path == "/painelAdquirente.action":
            return self.responder("""<html><body><h1>Faturas - Adquirente</h1>
<ul><li><a href="/painelAdquirente.action">Verificar Faturas</a></li></ul></body></html>""", cabecalhos=cabecalhos)
        if url.path == "/json/obterDocumentosAdquirente.action":
            return self.responder(json.dumps(lista(nif, query), ensure_ascii=False), "application/json; charset=utf-8")
        if url.path == "/detalheDocumentoAdquirente.action":
            fatura = next((f for f in contribuinte(nif)["faturas"]
                           if str(f["idDocumento"]) == query.get("idDocumento", [""])[0]), None)
            if fatura:
                return self.responder(pagina_detalhe(fatura))
        self.responder("<html><body>Não encontrado.</body></html>", estado=404)

    def do_POST(self):
        host = self.headers.get("Host", "").split(":")[0]
        if host != ACESSO or self.path != "/jsp/submissaoFormularioLogin":
            return self.responder("<html><body>Não encontrado.</body></html>", estado=404)
        campos = urllib.parse.parse_qs(self.rfile.read(int(self.headers.get("Content-Length", 0))).decode("utf-8"))
        nif = campos.get("username", [""])[0]
        password = campos.get("password", [""])[0]
        if not nif:
            return self.responder(pagina_login('<span id="username-error">Insira um NIF válido.</span>'
                                               '<div class="error-message">Preencha o NIF.</div>'))
        c = contribuinte(nif)
        if c is None or c["password"] != password:
            return self.responder(pagina_login('<div class="error-message">NIF ou senha inválidos.</div>'))
        token = secrets.token_hex(16)
        sessoes[token] = nif
        self.send_response(303)
        self.send_header("Location", f"https://{FATURAS}/painelAdquirente.action?sessao={token}")
        self.send_header("Content-Length", "0")
        self.end_headers()

    def log_message(self, formato, *args):
        sys.stderr.write("portal: " + (formato % args) + "\n")


if __name__ == "__main__":
    porta, DATA = int(sys.argv[1]), os.path.abspath(sys.argv[2])
    pasta = tempfile.mkdtemp()
    cert, chave = os.path.join(pasta, "cert.pem"), os.path.join(pasta, "key.pem")
    subprocess.run(["openssl", "req", "-x509", "-newkey", "rsa:2048", "-nodes", "-days", "2",
                    "-subj", "/CN=" + FATURAS, "-keyout", chave, "-out", cert],
                   check=True, capture_output=True)
    contexto = ssl.SSLContext(ssl.PROTOCOL_TLS_SERVER)
    contexto.load_cert_chain(cert, chave)
    servidor = http.server.ThreadingHTTPServer(("127.0.0.1", porta), Portal)
    servidor.socket = contexto.wrap_socket(servidor.socket, server_side=True)
    print(f"portal: https://127.0.0.1:{porta}", flush=True)
    servidor.serve_forever()
