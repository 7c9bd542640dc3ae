/* The publine_mobile database: only the tables and columns that BaseLine_Mobile reads, and a few
   sample rows. db/setup.sh runs it on a new database. Flags are SMALLINT, 0 or 1. */
CREATE TABLE ospatari (
  cod INTEGER NOT NULL PRIMARY KEY,
  nume VARCHAR(50),
  tip SMALLINT,
  parola VARCHAR(20),
  cod_bare VARCHAR(13),
  start_restaurant SMALLINT,
  end_restaurant SMALLINT,
  end_program SMALLINT,
  acces_mese SMALLINT,
  vinde_articol SMALLINT,
  anuleaza_articol SMALLINT,
  anuleaza_comanda SMALLINT,
  discount_adaos SMALLINT,
  bon_fiscal SMALLINT,
  bon_fiscal2 SMALLINT,
  genereaza_factura SMALLINT,
  istoric_full SMALLINT
);

CREATE TABLE config (
  cod_client_implicit VARCHAR(20),
  cod_gestiune_implicita VARCHAR(20),
  denumire_gestiune_implicita VARCHAR(50),
  sell_view_mode INTEGER,
  leave_table_after_valid_order SMALLINT,
  accept_payment_without_order SMALLINT,
  sell_product_after_select SMALLINT
);

CREATE TABLE clienti (
  cod VARCHAR(20) NOT NULL PRIMARY KEY,
  denumire VARCHAR(100),
  analitic VARCHAR(20)
);

CREATE TABLE articole (
  cod VARCHAR(20) NOT NULL PRIMARY KEY,
  tip INTEGER,
  den_tip VARCHAR(50),
  cont_ven VARCHAR(20),
  cont_che VARCHAR(20),
  um VARCHAR(10),
  tva NUMERIC(5,2),
  pret NUMERIC(15,2),
  pret_tva NUMERIC(15,2)
);

CREATE TABLE meniuri_detalii (
  id INTEGER NOT NULL PRIMARY KEY,
  id_meniu BIGINT,
  cod_articol VARCHAR(20),
  cod_gestiune VARCHAR(20),
  cantitate NUMERIC(15,3),
  denumire_articol VARCHAR(100),
  denumire_gestiune VARCHAR(50)
);

SET TERM ^ ;
/* The next integer of field cod in table tabela: its highest value plus 1, or 1 when there are no
   rows, counting only the rows that match conditie when that is not empty. */
CREATE PROCEDURE GetNextValue (cod VARCHAR(63), tabela VARCHAR(63), conditie VARCHAR(1000))
RETURNS (valoare INTEGER)
AS
BEGIN
  EXECUTE STATEMENT 'SELECT COALESCE(MAX(' || cod || '), 0) + 1 FROM ' || tabela ||
    IIF(COALESCE(conditie, '') = '', '', ' WHERE ' || conditie) INTO :valoare;
END^
SET TERM ; ^

GRANT ALL ON ospatari TO USER appuser;
GRANT ALL ON config TO USER appuser;
GRANT ALL ON clienti TO USER appuser;
GRANT ALL ON articole TO USER appuser;
GRANT ALL ON meniuri_detalii TO USER appuser;
GRANT EXECUTE ON PROCEDURE GetNextValue TO USER appuser;

INSERT INTO clienti VALUES ('1', 'Client final', '4111.00001');
INSERT INTO config VALUES ('1', '1', 'Bar', 1, 0, 1, 0);
INSERT INTO ospatari VALUES (1, 'Ion Popescu', 2, '1234', '5940000000017', 0, 0, 1, 1, 1, 0, 0, 0, 1, 0, 0, 0);
INSERT INTO articole VALUES ('10', 1, 'Marfa', '707', '607', 'buc', 19, 5.00, 5.95);
INSERT INTO articole VALUES ('11', 2, 'Produs finit', '701', '711', 'portie', 9, 20.00, 21.80);
INSERT INTO meniuri_detalii VALUES (1, 1, '10', '1', 1, 'Apa plata', 'Bar');
INSERT INTO meniuri_detalii VALUES (2, 1, '11', '2', 1, 'Ciorba de burta', 'Bucatarie');
COMMIT;
