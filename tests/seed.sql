-- Rows for the tests, in the stand-in ERP database. Names are stored as GB2312 bytes in Latin-1
-- characters, as the real database holds them.
TRUNCATE ABPOS, ABFOLGE, LIEFDAT, GAAUF, BSFARB, GSDAT, GSCOLOR, ABKOPF, ABAUFM, BABST, GABEW, GPDAT;
CREATE FUNCTION pg_temp.gb(t TEXT) RETURNS TEXT AS 'SELECT convert_from(convert_to(t, ''GBK''), ''LATIN1'')' LANGUAGE SQL;

-- AB-000123-005: two linked DI/PR orders, two batches, postings from two suppliers.
-- AB-000124-001: no yarn description, no linked orders, no metres.
-- AB-000125-001 starts before the date bounds, AB-000126-001 is finished ('J'),
-- ZZ-X00127-001 has a running number that is not numeric.
INSERT INTO ABPOS VALUES
    ('00', 'AB', '000123', '005', 'SZ', 'ART1', 'V1', 'F1', 20240105, 20240110, 20240115, ' ', 150000, 300, 140050),
    ('00', 'AB', '000124', '001', 'SZ', 'ART1', 'V1', 'F1', 20240106, 20240112, 20240112, ' ', 0, 0, 0),
    ('00', 'AB', '000125', '001', 'SZ', 'ART1', 'V1', 'F1', 20231201, 20240110, 20240115, ' ', 100000, 0, 0),
    ('00', 'AB', '000126', '001', 'SZ', 'ART1', 'V1', 'F1', 20240107, 20240110, 20240115, 'J', 100000, 0, 0),
    ('00', 'ZZ', 'X00127', '001', 'SZ', 'ART1', 'V1', 'F1', 20240107, 20240110, 20240115, ' ', 100000, 0, 0),
    ('00', 'WV', '000900', '001', 'DI', 'FAB1', 'W1', 'G1', 20240101, 0, 0, ' ', 0, 0, 0),
    ('00', 'WV', '000901', '001', 'PR', 'FAB2', 'W2', 'G2', 20240101, 0, 0, ' ', 0, 0, 0);
INSERT INTO ABFOLGE VALUES
    ('00', 'AB', '000123', '005', 'SZ', 'L001'), ('00', 'AB', '000124', '001', 'SZ', 'L001'),
    ('00', 'AB', '000125', '001', 'SZ', 'L001'), ('00', 'AB', '000126', '001', 'SZ', 'L001'),
    ('00', 'ZZ', 'X00127', '001', 'SZ', 'L001'),
    ('00', 'WV', '000900', '001', 'WV', 'L002'), ('00', 'WV', '000901', '001', 'WV', 'L003');
INSERT INTO LIEFDAT VALUES
    ('00', 'L001', pg_temp.gb('浆纱厂')), ('00', 'L002', pg_temp.gb('织造一厂')), ('00', 'L003', pg_temp.gb('织造二厂')),
    ('00', 'S001', pg_temp.gb('棉纺一厂')), ('00', 'S002', pg_temp.gb('棉纺二厂'));
INSERT INTO GAAUF VALUES
    ('00', 'AB', '000123', '005', '723', 'YARN1', 'Y1', 'C1', 12, 250000),
    ('00', 'AB', '000124', '001', '723', 'YARN9', 'Y9', 'C9', 6, 0),
    ('00', 'AB', '000125', '001', '723', 'YARN1', 'Y1', 'C1', 6, 0),
    ('00', 'AB', '000126', '001', '723', 'YARN1', 'Y1', 'C1', 6, 0),
    ('00', 'ZZ', 'X00127', '001', '723', 'YARN1', 'Y1', 'C1', 6, 0);
INSERT INTO BSFARB VALUES ('00', 'ART1', 'V1', 'F1', pg_temp.gb('纯棉坯布'));
INSERT INTO GSDAT VALUES ('00', 'YARN1', 'Y1', pg_temp.gb('纯棉纱'));
INSERT INTO GSCOLOR VALUES ('00', 'YARN1', 'Y1', 'C1', pg_temp.gb('本白'));
INSERT INTO ABKOPF VALUES
    ('00', 'AB', '000123', 'PO-1'), ('00', 'AB', '000124', 'PO-2'), ('00', 'AB', '000125', 'PO-3'),
    ('00', 'AB', '000126', 'PO-4'), ('00', 'ZZ', 'X00127', 'PO-5');
INSERT INTO ABAUFM VALUES
    ('00', 'AB', '000123', '005', 'WV', '000900', '001'), ('00', 'AB', '000123', '005', 'WV', '000901', '001');
INSERT INTO BABST VALUES
    ('00', 'AB', '000123', '005', 'B1', 400), ('00', 'AB', '000123', '005', 'B1', 405),
    ('00', 'AB', '000123', '005', 'B1', 400), ('00', 'AB', '000123', '005', 'B1', 0),
    ('00', 'AB', '000123', '005', 'B2', 500);
INSERT INTO GABEW VALUES
    ('00', 'V', 'AB', '000123', '005', 'YARN1', 'Y1', 'C1', 'P1', '01', '37', 'BB07', 12340),
    ('00', 'V', 'AB', '000123', '005', 'YARN1', 'Y1', 'C1', 'P2', '01', '37', 'XX01', 7500);
INSERT INTO GPDAT VALUES ('00', 'P1', '01', 'S001'), ('00', 'P2', '01', 'S002');
