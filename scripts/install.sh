#!/usr/bin/env bash
# Installs what a new machine lacks: Debian's Mono (with mcs), its FastCGI server, nginx and MariaDB.
set -e
need=""
command -v mcs >/dev/null || need="$need mono-devel"
command -v fastcgi-mono-server4 >/dev/null || need="$need mono-fastcgi-server4"
command -v nginx >/dev/null || need="$need nginx"
command -v mysqld >/dev/null || need="$need mariadb-server"
if [ -n "$need" ]; then
  apt-get update -qq
  DEBIAN_FRONTEND=noninteractive apt-get install -y -qq $need >/dev/null
fi
