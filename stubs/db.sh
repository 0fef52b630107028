#!/usr/bin/env bash
# Starts the local PostgreSQL that stands in for the ERP database, creates its user and database
# "intex" when missing, and loads schema.sql. Run as root on Debian (package postgresql).
set -e
cd "$(dirname "$0")"
service postgresql start
sql() { runuser -u postgres -- psql -tAc "$1"; }
[ "$(sql "SELECT 1 FROM pg_roles WHERE rolname = 'intex'")" = 1 ] || sql "CREATE USER intex PASSWORD 'intex'"
[ "$(sql "SELECT 1 FROM pg_database WHERE datname = 'intex'")" = 1 ] ||
    sql "CREATE DATABASE intex OWNER intex ENCODING 'UTF8' LC_COLLATE 'C' LC_CTYPE 'C' TEMPLATE template0"
PGPASSWORD=intex PGOPTIONS="-c client_min_messages=warning" psql -q -h localhost -U intex -d intex -v ON_ERROR_STOP=1 -f schema.sql
