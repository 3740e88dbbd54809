#!/usr/bin/env bash
# Serves examples/WebForms on http://127.0.0.1:PORT (default 8716) with Mono's ASP.NET host until stopped.
# The host is fastcgi-mono-server4 (Debian's mono-fastcgi-server4) behind nginx: xsp4 of the same source
# (Debian's mono-xsp4 4.2) does not start on Debian's Mono 6.8, whose Mono.Security has lost the
# Mono.Security.Protocol.Tls types xsp4's listener is built on. Build the site first:
#   dotnet build examples/WebForms && bash examples/WebForms/serve.sh 8716
set -euo pipefail
site=$(cd "$(dirname "$0")" && pwd)
port=${1:-8716}
fcgi=$((port + 1))
run=$(mktemp -d)
trap 'kill $(jobs -p) 2>/dev/null; wait 2>/dev/null; rm -rf "$run"' EXIT INT TERM

cat > "$run/nginx.conf" <<CONF
error_log stderr;
pid $run/nginx.pid;
events {}
http {
  access_log off;
  client_body_temp_path $run/body;
  fastcgi_temp_path $run/fastcgi;
  proxy_temp_path $run/proxy;
  uwsgi_temp_path $run/uwsgi;
  scgi_temp_path $run/scgi;
  server {
    listen 127.0.0.1:$port;
    root $site;
    index Default.aspx;
    location / {
      include /etc/nginx/fastcgi_params;
      fastcgi_param PATH_INFO "";
      fastcgi_param SCRIPT_FILENAME \$document_root\$fastcgi_script_name;
      fastcgi_pass 127.0.0.1:$fcgi;
    }
  }
}
CONF

fastcgi-mono-server4 /applications=/:"$site" /socket=tcp:127.0.0.1:$fcgi &
nginx -p "$run" -c "$run/nginx.conf" -g 'daemon off;' &
wait
