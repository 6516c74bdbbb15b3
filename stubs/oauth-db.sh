#!/usr/bin/env bash
# Starts Debian's PostgreSQL (the data channels' OAuth client database, see oauth-clients.sql),
# makes role norneza / database norneza_oauth if missing and creates the tables.
set -euo pipefail
cd "$(dirname "$0")"
if ! command -v pg_ctlcluster >/dev/null 2>&1; then
  apt-get update -qq && apt-get install -y -qq postgresql >/dev/null
fi
read -r version cluster _ < <(pg_lsclusters --no-header | head -1)
pg_ctlcluster "$version" "$cluster" start >/dev/null 2>&1 || true
for i in $(seq 1 50); do su postgres -c "psql -qtAc 'select 1'" >/dev/null 2>&1 && break; sleep 0.2; done
su postgres -c "psql -qtAc \"select 1 from pg_roles where rolname='norneza'\"" | grep -q 1 \
  || su postgres -c "psql -qc \"create role norneza login password 'norneza'\""
su postgres -c "psql -qtAc \"select 1 from pg_database where datname='norneza_oauth'\"" | grep -q 1 \
  || su postgres -c "psql -qc 'create database norneza_oauth owner norneza'"
PGPASSWORD=norneza PGOPTIONS="--client-min-messages=warning" psql -q -v ON_ERROR_STOP=1 -h 127.0.0.1 -U norneza -d norneza_oauth -f oauth-clients.sql
