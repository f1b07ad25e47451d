# Stand-in launcher for Chrome against the portal stand-in (stubs/portal/portal.py).
# Sourced, not run: `. stubs/chrome/launcher.sh PORT`. It makes a folder holding a copy of
# Debian's chromedriver and a `chromium` script that runs Debian's chromium without the sandbox
# (root), trusting the stand-in's self-signed certificate and sending the portal's two hosts to
# 127.0.0.1:PORT, and puts that folder first on PATH. chromedriver starts the `chromium` in its
# own folder, and Selenium finds this chromedriver on PATH.
portal_port="${1:?usage: . stubs/chrome/launcher.sh PORT}"
portal_chrome_dir="${TMPDIR:-/tmp}/portal-chrome-$portal_port"
mkdir -p "$portal_chrome_dir"
cp /usr/lib/chromium/chromedriver "$portal_chrome_dir/chromedriver"
cat > "$portal_chrome_dir/chromium" <<SCRIPT
#!/bin/sh
exec /usr/lib/chromium/chromium --no-sandbox --ignore-certificate-errors "--host-resolver-rules=MAP faturas.portaldasfinancas.gov.pt 127.0.0.1:$portal_port,MAP www.acesso.gov.pt 127.0.0.1:$portal_port" "\$@"
SCRIPT
chmod +x "$portal_chrome_dir/chromium"
export PATH="$portal_chrome_dir:$PATH"
