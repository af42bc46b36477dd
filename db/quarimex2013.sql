-- quarimex$2013: tablas, una funcion por procedimiento almacenado y datos iniciales.
-- Los nombres de las funciones son los que llaman las paginas; el ultimo parametro es la clave,
-- con valor por omision, y no se revisa. "nope|archi" llega unido con '|'.

CREATE TABLE menu (orden int PRIMARY KEY, tipo text, nombre text, nmod text, ntra text, nope text,
                   modo text, nusr text, nomt text);
CREATE TABLE operacion (nope text PRIMARY KEY, nombre text, campos int, body text);
CREATE TABLE texto (clave text PRIMARY KEY, texto text);
CREATE TABLE reconocedor (clave text, nombre text, nmod text, nope text);
CREATE SEQUENCE archivo_seq;
CREATE TABLE archivo (archi text PRIMARY KEY, nusr text, nmod text, ntra text, ntop text, nope text,
                      estado text, creado timestamp DEFAULT now());
CREATE TABLE registro (archi text, id int, valores text, diag text, PRIMARY KEY (archi, id));
CREATE TABLE dato (nope text, id int, valores text, PRIMARY KEY (nope, id));
CREATE TABLE solicitud (id serial PRIMARY KEY, archi text, nusr text, nmod text, ntra text, nope text,
                        ao text, rid text, xurl text);
CREATE TABLE proceso (nusr text PRIMARY KEY, estado text);
CREATE TABLE seguimiento (id serial PRIMARY KEY, archi text, nusr text, nope text,
                          fecha timestamp DEFAULT now(), registros int, estado text);
CREATE TABLE reporte (nfor serial PRIMARY KEY, archi text, nope text, nusr text, nombre text,
                      fecha timestamp DEFAULT now());

-- Valores de un registro: separados por comas; la pagina deja '::' al final cuando no hubo coma final.
CREATE FUNCTION qx_valores(p_xreg text) RETURNS text LANGUAGE sql IMMUTABLE AS
$q$ SELECT regexp_replace(coalesce(p_xreg, ''), '::$', '') $q$;

CREATE FUNCTION qx_letras(n int) RETURNS text LANGUAGE plpgsql IMMUTABLE AS $q$
DECLARE
  u text[] := ARRAY['uno','dos','tres','cuatro','cinco','seis','siete','ocho','nueve','diez','once','doce',
    'trece','catorce','quince','dieciseis','diecisiete','dieciocho','diecinueve','veinte','veintiuno',
    'veintidos','veintitres','veinticuatro','veinticinco','veintiseis','veintisiete','veintiocho','veintinueve'];
  d text[] := ARRAY['','','treinta','cuarenta','cincuenta','sesenta','setenta','ochenta','noventa'];
  c text[] := ARRAY['ciento','doscientos','trescientos','cuatrocientos','quinientos','seiscientos',
    'setecientos','ochocientos','novecientos'];
  r text := '';
BEGIN
  IF n = 0 THEN RETURN 'cero'; END IF;
  IF n >= 1000 THEN
    r := CASE WHEN n / 1000 = 1 THEN 'mil' ELSE qx_letras(n / 1000) || ' mil' END;
    IF n % 1000 = 0 THEN RETURN r; END IF;
    RETURN r || ' ' || qx_letras(n % 1000);
  END IF;
  IF n = 100 THEN RETURN 'cien'; END IF;
  IF n > 100 THEN
    r := c[n / 100];
    IF n % 100 = 0 THEN RETURN r; END IF;
    RETURN r || ' ' || qx_letras(n % 100);
  END IF;
  IF n < 30 THEN RETURN u[n]; END IF;
  IF n % 10 = 0 THEN RETURN d[n / 10]; END IF;
  RETURN d[n / 10] || ' y ' || u[n % 10];
END $q$;

-- Menu, reconocedor y sesion ------------------------------------------------------------------
CREATE FUNCTION "dt_a$_z$zzseltree"(p_nusr text, p_clave text DEFAULT '')
RETURNS TABLE(c_orden text, c_tipo text, c_nombre text, c_nmod text, c_ntra text, c_nope text,
              c_modo text, c_nusr text, c_nomt text) LANGUAGE sql AS
$q$ SELECT orden::text, tipo, nombre, nmod, ntra, nope, modo, nusr, nomt FROM menu
   WHERE nusr IN ('0', p_nusr) ORDER BY orden $q$;

CREATE FUNCTION "dt_a$_z$zzsrec_base"(p_clave text, p_key text DEFAULT '') RETURNS TABLE(c_texto text)
LANGUAGE sql AS $q$ SELECT texto FROM texto WHERE clave = p_clave $q$;

CREATE FUNCTION "dt_a$_z$zzsrec_no"(p_clave text, p_nusr text, p_key text DEFAULT '')
RETURNS TABLE(c_clave text, c_nombre text, c_nmod text, c_nope text) LANGUAGE sql AS
$q$ SELECT clave, nombre, nmod, nope FROM reconocedor WHERE clave = p_clave ORDER BY nombre $q$;

CREATE FUNCTION "dt_a$$_$dses"(p_nusr text, p_clave text DEFAULT '') RETURNS TABLE(c_mens text)
LANGUAGE plpgsql AS $q$
BEGIN
  DELETE FROM proceso WHERE nusr = p_nusr;
  RETURN QUERY SELECT 'Sesion Terminada: ' || p_nusr;
END $q$;

CREATE FUNCTION "dt_a$_a$f$scr002"(p_clave text, p_key text DEFAULT '') RETURNS TABLE(c_texto text)
LANGUAGE sql AS $q$ SELECT texto FROM texto WHERE clave = p_clave $q$;

CREATE FUNCTION "dt_t$_t$f$body001"(p_nope text, p_clave text DEFAULT '') RETURNS TABLE(c_body text)
LANGUAGE sql AS $q$ SELECT body FROM operacion WHERE nope = p_nope $q$;

CREATE FUNCTION "dt_a$$_$$sss_p"(p_nusr text, p_clave text DEFAULT '') RETURNS TABLE(c_estado text)
LANGUAGE sql AS $q$ SELECT coalesce((SELECT estado FROM proceso WHERE nusr = p_nusr), '9') $q$;

-- Archivo de trabajo ----------------------------------------------------------------------------
CREATE FUNCTION qx_crea(p_pref text, p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_nope text)
RETURNS text LANGUAGE plpgsql AS $q$
DECLARE v_archi text := p_pref || nextval('archivo_seq');
BEGIN
  INSERT INTO archivo (archi, nusr, nmod, ntra, ntop, nope, estado)
  VALUES (v_archi, p_nusr, p_nmod, p_ntra, p_ntop, p_nope, 'C');
  RETURN v_archi;
END $q$;

CREATE FUNCTION "dt_t$$_$linmovcre"(p_tipo text, p_nusr text, p_nmod text, p_ntra text, p_ntop text,
  p_nope text, p_clave text DEFAULT '') RETURNS TABLE(c_archi text) LANGUAGE sql AS
$q$ SELECT qx_crea('T', p_nusr, p_nmod, p_ntra, p_ntop, p_nope) $q$;

CREATE FUNCTION "dt_t$_t$xlsmovcre"(p_tipo text, p_nusr text, p_nmod text, p_ntra text, p_ntop text,
  p_nope text, p_clave text DEFAULT '') RETURNS TABLE(c_archi text) LANGUAGE sql AS
$q$ SELECT qx_crea('X', p_nusr, p_nmod, p_ntra, p_ntop, p_nope) $q$;

CREATE FUNCTION "dt_t$$_$sta"(p_nmod text, p_ntra text, p_na text, p_clave text DEFAULT '')
RETURNS TABLE(c_estado text, c_validos text, c_todos text) LANGUAGE sql AS
$q$ SELECT coalesce((SELECT estado FROM archivo WHERE archi = split_part(p_na, '|', 2)), ''),
          count(*) FILTER (WHERE diag = 'OK')::text, count(*)::text
   FROM registro WHERE archi = split_part(p_na, '|', 2) $q$;

CREATE FUNCTION "dt_t$_t$sta"(p_nmod text, p_ntra text, p_na text, p_clave text DEFAULT '')
RETURNS TABLE(c_estado text, c_validos text, c_todos text) LANGUAGE sql AS
$q$ SELECT * FROM "dt_t$$_$sta"(p_nmod, p_ntra, p_na) $q$;

CREATE FUNCTION "dt_t$_t$rqs"(p_nmod text, p_ntra text, p_na text, p_nusr text, p_ao text, p_id text,
  p_xurl text, p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
BEGIN
  INSERT INTO solicitud (archi, nusr, nmod, ntra, nope, ao, rid, xurl)
  VALUES (split_part(p_na, '|', 2), p_nusr, p_nmod, p_ntra, split_part(p_na, '|', 1), p_ao, p_id, p_xurl);
  RETURN QUERY SELECT 'Solicitud Registrada'::text;
END $q$;

CREATE FUNCTION "dt_t$_t$cpycns"(p_nmod text, p_ntra text, p_nope text, p_nusr text, p_archi text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
DECLARE n int;
BEGIN
  INSERT INTO registro (archi, id, valores) SELECT p_archi, id, valores FROM dato WHERE nope = p_nope;
  GET DIAGNOSTICS n = ROW_COUNT;
  RETURN QUERY SELECT 'Registros Copiados: ' || n;
END $q$;

CREATE FUNCTION "dt_a$$_$drop"(p_archi text, p_clave text DEFAULT '') RETURNS TABLE(c_mens text)
LANGUAGE plpgsql AS $q$
BEGIN
  DELETE FROM registro WHERE archi = p_archi;
  DELETE FROM archivo WHERE archi = p_archi;
  RETURN QUERY SELECT 'Archivo Eliminado: ' || p_archi;
END $q$;

-- Registros -------------------------------------------------------------------------------------
-- El id del registro es entero; vacio cuenta como 0, otro texto es un error de conversion.
CREATE FUNCTION qx_id(p_id text) RETURNS int LANGUAGE sql IMMUTABLE AS
$q$ SELECT coalesce(nullif(trim(p_id), ''), '0')::int $q$;

CREATE FUNCTION qx_inserta(p_na text, p_valores text) RETURNS text LANGUAGE plpgsql AS $q$
DECLARE v_archi text := split_part(p_na, '|', 2);
BEGIN
  INSERT INTO registro (archi, id, valores)
  SELECT v_archi, coalesce(max(id), 0) + 1, p_valores FROM registro WHERE archi = v_archi;
  RETURN 'Registro Insertado';
END $q$;

CREATE FUNCTION "dt_t$_t$i"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text, p_xreg text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE sql AS
$q$ SELECT qx_inserta(p_na, qx_valores(p_xreg)) $q$;

CREATE FUNCTION "dt_t$_t$ii"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text, p_xreg text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE sql AS
$q$ SELECT qx_inserta(p_na, qx_valores(p_xreg)) $q$;

CREATE FUNCTION "dt_t$_t$agrega"(p_nmod text, p_ntra text, p_na text, p_nusr text, p_clave text DEFAULT '')
RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
DECLARE v_archi text := split_part(p_na, '|', 2); n int;
BEGIN
  UPDATE registro r SET id = -o.nid FROM
    (SELECT id, row_number() OVER (ORDER BY id) AS nid FROM registro WHERE archi = v_archi) o
  WHERE r.archi = v_archi AND r.id = o.id;
  UPDATE registro SET id = -id WHERE archi = v_archi;
  SELECT count(*) INTO n FROM registro WHERE archi = v_archi;
  RETURN QUERY SELECT 'Registro Agregado, el archivo tiene ' || n || ' registros';
END $q$;

CREATE FUNCTION "dt_t$_t$u"(p_id text, p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_xreg text, p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
BEGIN
  UPDATE registro SET valores = qx_valores(p_xreg), diag = NULL
  WHERE archi = split_part(p_na, '|', 2) AND id = qx_id(p_id);
  IF FOUND THEN RETURN QUERY SELECT 'Registro Modificado: ' || p_id;
  ELSE RETURN QUERY SELECT 'El Registro ' || qx_id(p_id) || ' no existe'; END IF;
END $q$;

CREATE FUNCTION "dt_t$_t$e"(p_id text, p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
BEGIN
  DELETE FROM registro WHERE archi = split_part(p_na, '|', 2) AND id = qx_id(p_id);
  IF FOUND THEN RETURN QUERY SELECT 'Registro Eliminado: ' || p_id;
  ELSE RETURN QUERY SELECT 'El Registro ' || qx_id(p_id) || ' no existe'; END IF;
END $q$;

CREATE FUNCTION "dt_t$_t$prep"(p_nmod text, p_ntra text, p_na text, p_nusr text, p_clave text DEFAULT '')
RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
DECLARE v_archi text := split_part(p_na, '|', 2); n int;
BEGIN
  UPDATE registro SET diag = NULL, valores =
    array_to_string(ARRAY(SELECT trim(v) FROM unnest(string_to_array(valores, ',')) WITH ORDINALITY AS t(v, k)
                          ORDER BY k), ',')
  WHERE archi = v_archi;
  GET DIAGNOSTICS n = ROW_COUNT;
  UPDATE archivo SET estado = 'P' WHERE archi = v_archi;
  RETURN QUERY SELECT 'Preparacion Completada: ' || n || ' registros';
END $q$;

CREATE FUNCTION "dt_t$_t$val"(p_nmod text, p_ntra text, p_na text, p_clave text DEFAULT '')
RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
DECLARE v_archi text := split_part(p_na, '|', 2); v_campos int; r record; v text[]; ok int := 0; todos int := 0;
BEGIN
  SELECT campos INTO v_campos FROM operacion WHERE nope = split_part(p_na, '|', 1);
  FOR r IN SELECT id, valores FROM registro WHERE archi = v_archi LOOP
    v := string_to_array(r.valores, ',');
    todos := todos + 1;
    IF coalesce(array_length(v, 1), 0) <> coalesce(v_campos, 0) THEN
      UPDATE registro SET diag = 'Se esperan ' || coalesce(v_campos, 0) || ' valores y tiene '
        || coalesce(array_length(v, 1), 0) WHERE archi = v_archi AND id = r.id;
    ELSIF EXISTS (SELECT 1 FROM unnest(v) x WHERE trim(x) = '') THEN
      UPDATE registro SET diag = 'Hay un valor vacio' WHERE archi = v_archi AND id = r.id;
    ELSE
      UPDATE registro SET diag = 'OK' WHERE archi = v_archi AND id = r.id;
      ok := ok + 1;
    END IF;
  END LOOP;
  UPDATE archivo SET estado = 'V' WHERE archi = v_archi;
  RETURN QUERY SELECT 'Validacion: ' || ok || ' de ' || todos || ' registros correctos';
END $q$;

-- Proceso de envio y datos de destino ----------------------------------------------------------
CREATE FUNCTION "dt_t$_t$lproc_ant"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
BEGIN
  INSERT INTO proceso (nusr, estado) VALUES (p_nusr, '1') ON CONFLICT (nusr) DO UPDATE SET estado = '1';
  RETURN QUERY SELECT 'Proceso Iniciado: ' || split_part(p_na, '|', 2);
END $q$;

CREATE FUNCTION "dt_t$_t$lact"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_segi text, p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
DECLARE v_nope text := split_part(p_na, '|', 1); v_archi text := split_part(p_na, '|', 2); n int;
BEGIN
  PERFORM "dt_t$_t$val"(p_nmod, p_ntra, p_na);
  DELETE FROM dato WHERE nope = v_nope;
  INSERT INTO dato (nope, id, valores) SELECT v_nope, id, valores FROM registro WHERE archi = v_archi AND diag = 'OK';
  GET DIAGNOSTICS n = ROW_COUNT;
  INSERT INTO seguimiento (archi, nusr, nope, registros, estado) VALUES (v_archi, p_nusr, v_nope, n, 'E');
  UPDATE archivo SET estado = 'E' WHERE archi = v_archi;
  RETURN QUERY SELECT 'Envio Aplicado: ' || n || ' registros';
END $q$;

CREATE FUNCTION "dt_t$_t$lproc_des"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
BEGIN
  INSERT INTO proceso (nusr, estado) VALUES (p_nusr, '9') ON CONFLICT (nusr) DO UPDATE SET estado = '9';
  RETURN QUERY SELECT 'Proceso Terminado: ' || coalesce((SELECT registros || ' registros aplicados'
    FROM seguimiento WHERE archi = split_part(p_na, '|', 2) ORDER BY id DESC LIMIT 1), 'sin envio');
END $q$;

CREATE FUNCTION "dt_t$_t$dddp"(p_nmod text, p_ntra text, p_na text, p_nusr text, p_clave text DEFAULT '')
RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
DECLARE n int;
BEGIN
  DELETE FROM dato d WHERE d.nope = split_part(p_na, '|', 1)
    AND NOT EXISTS (SELECT 1 FROM registro r WHERE r.archi = split_part(p_na, '|', 2) AND r.id = d.id);
  GET DIAGNOSTICS n = ROW_COUNT;
  RETURN QUERY SELECT 'Datos Eliminados: ' || n;
END $q$;

CREATE FUNCTION "dt_t$_t$mmmp"(p_nmod text, p_ntra text, p_na text, p_nusr text, p_clave text DEFAULT '')
RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
DECLARE n int;
BEGIN
  INSERT INTO dato (nope, id, valores)
  SELECT split_part(p_na, '|', 1), id, valores FROM registro WHERE archi = split_part(p_na, '|', 2)
  ON CONFLICT (nope, id) DO UPDATE SET valores = EXCLUDED.valores;
  GET DIAGNOSTICS n = ROW_COUNT;
  RETURN QUERY SELECT 'Datos Actualizados: ' || n;
END $q$;

-- Seguimientos y reportes ---------------------------------------------------------------------
CREATE FUNCTION "dt_t$_t$ssegui"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_clave text DEFAULT '') RETURNS TABLE(c_id text, c_fecha text, c_nope text, c_archi text,
  c_registros text, c_estado text, c_clave text) LANGUAGE sql AS
$q$ SELECT id::text, to_char(fecha, 'DD/MM/YYYY HH24:MI'), nope, archi, registros::text, estado, id::text
   FROM seguimiento WHERE nusr = p_nusr AND nope = split_part(p_na, '|', 1) ORDER BY id $q$;

CREATE FUNCTION "dt_t$_t$ldelseg"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_segi text, p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
BEGIN
  DELETE FROM seguimiento WHERE id::text = p_segi AND nusr = p_nusr;
  IF FOUND THEN RETURN QUERY SELECT 'Seguimiento Eliminado: ' || p_segi;
  ELSE RETURN QUERY SELECT 'El Seguimiento ' || p_segi || ' no existe'; END IF;
END $q$;

CREATE FUNCTION "dt_t$_t$lactrep"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
DECLARE v_nfor int;
BEGIN
  INSERT INTO reporte (archi, nope, nusr, nombre)
  VALUES (split_part(p_na, '|', 2), split_part(p_na, '|', 1), p_nusr, 'Reporte de ' || split_part(p_na, '|', 2))
  RETURNING nfor INTO v_nfor;
  RETURN QUERY SELECT 'Reporte Generado: ' || v_nfor;
END $q$;

CREATE FUNCTION "dt_t$_t$lrepctl"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_clave text DEFAULT '') RETURNS TABLE(c_nfor text, c_nombre text, c_archi text, c_fecha text)
LANGUAGE sql AS
$q$ SELECT nfor::text, nombre, archi, to_char(fecha, 'DD/MM/YYYY HH24:MI') FROM reporte
   WHERE nope = split_part(p_na, '|', 1) ORDER BY nfor $q$;

CREATE FUNCTION "dt_t$_t$lelirep"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_nfor text, p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE plpgsql AS $q$
BEGIN
  DELETE FROM reporte WHERE nfor::text = p_nfor AND nope = split_part(p_na, '|', 1);
  IF FOUND THEN RETURN QUERY SELECT 'Formato Eliminado: ' || p_nfor;
  ELSE RETURN QUERY SELECT 'El Formato ' || p_nfor || ' no existe'; END IF;
END $q$;

CREATE FUNCTION "dt_t$_t$lelirep_bat"(p_nusr text, p_nmod text, p_ntra text, p_ntop text, p_na text,
  p_nfor text, p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE sql AS
$q$ SELECT * FROM "dt_t$_t$lelirep"(p_nusr, p_nmod, p_ntra, p_ntop, p_na, p_nfor) $q$;

CREATE FUNCTION "dt_ta$_t$uproc_ant"(p_nusr text, p_nmod text, p_ntra text, p_nope text, p_archi text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE sql AS
$q$ SELECT coalesce((SELECT 'Ultimo Envio: ' || to_char(fecha, 'DD/MM/YYYY HH24:MI') || ', ' || registros
     || ' registros' FROM seguimiento WHERE nusr = p_nusr AND nope = p_nope ORDER BY id DESC LIMIT 1),
     'Sin Envios Anteriores') $q$;

CREATE FUNCTION "dt_ta$_t$cpybuu"(p_nope text, p_nusr text, p_clave text DEFAULT '')
RETURNS TABLE(c_mens text) LANGUAGE sql AS
$q$ SELECT count(*)::text FROM archivo WHERE nope = p_nope AND nusr = p_nusr $q$;

CREATE FUNCTION "dt_ta$_t$uproc_des"(p_nusr text, p_nmod text, p_ntra text, p_nope text, p_archi text,
  p_clave text DEFAULT '') RETURNS TABLE(c_mens text) LANGUAGE sql AS
$q$ SELECT 'Archivo ' || p_archi || ': ' || count(*) || ' registros' FROM registro WHERE archi = p_archi $q$;

-- Forma imprimible del archivo ----------------------------------------------------------------
CREATE FUNCTION qx_html(p text) RETURNS text LANGUAGE sql IMMUTABLE AS
$q$ SELECT replace(replace(replace(coalesce(p, ''), '&', '&amp;'), '<', '&lt;'), '>', '&gt;') $q$;

CREATE FUNCTION "dt_t$_t$pdvpd1"(p_nusr text, p_nmod text, p_ntra text, p_nope text, p_clave text DEFAULT '')
RETURNS TABLE(c_n text, c_texto text, c_estilo text) LANGUAGE sql AS
$q$ SELECT '1', qx_html(nombre), 'style=''font-weight:bold;''' FROM operacion WHERE nope = p_nope
   UNION ALL SELECT '2', 'Usuario: ' || qx_html(p_nusr), '' ORDER BY 1 $q$;

CREATE FUNCTION "dt_t$_t$pdvenc"(p_nmod text, p_ntra text, p_nope text, p_clave text DEFAULT '')
RETURNS TABLE(c_n text, c_texto text, c_estilo text) LANGUAGE sql AS
$q$ SELECT '1', 'Id', '' UNION ALL
   SELECT '2', 'Valores (' || coalesce((SELECT campos FROM operacion WHERE nope = p_nope), 0) || ' campos)', ''
   UNION ALL SELECT '3', 'Diagnostico', '' $q$;

CREATE FUNCTION "dt_t$_t$pdvcue"(p_nmod text, p_ntra text, p_nope text, p_archi text, p_clave text DEFAULT '')
RETURNS TABLE(c_id text, c_valores text, c_diag text) LANGUAGE sql AS
$q$ SELECT 'align=''right''>' || id, '>' || qx_html(valores), '>' || qx_html(diag)
   FROM registro WHERE archi = p_archi ORDER BY id $q$;

CREATE FUNCTION "dt_t$_t$pdvsum"(p_nmod text, p_ntra text, p_nope text, p_archi text, p_clave text DEFAULT '')
RETURNS TABLE(c_n text, c_texto text, c_valor text) LANGUAGE sql AS
$q$ SELECT '1', 'Registros', count(*)::text FROM registro WHERE archi = p_archi
   UNION ALL SELECT '2', 'Validos', count(*)::text FROM registro WHERE archi = p_archi AND diag = 'OK' $q$;

CREATE FUNCTION "dt_t$_t$pdvlet"(p_nmod text, p_ntra text, p_nope text, p_archi text, p_clave text DEFAULT '')
RETURNS TABLE(c_n text, c_texto text) LANGUAGE sql AS
$q$ SELECT '1', 'Son ' || qx_letras(count(*)::int) || ' registros' FROM registro WHERE archi = p_archi $q$;

CREATE FUNCTION "dt_t$_t$pdvpd3"(p_nmod text, p_ntra text, p_nope text, p_clave text DEFAULT '')
RETURNS TABLE(c_n text, c_texto text, c_estilo text) LANGUAGE sql AS
$q$ SELECT '1', 'Fecha: ' || to_char(now(), 'DD/MM/YYYY'), '' UNION ALL
   SELECT '2', 'Fin del Formulario: ' || qx_html(nombre), 'style=''font-style:italic;''' FROM operacion
   WHERE nope = p_nope $q$;

-- Datos iniciales -------------------------------------------------------------------------------
INSERT INTO menu VALUES
 (1, '1', 'Transacciones', '1', '1', '', '', '0', ''),
 (2, '2', 'Operaciones', '1', '1', '', '', '0', ''),
 (3, '3', 'Envio de Archivo', '1', '1', '10', '0', '0', 'Transacciones de Prueba'),
 (4, '3', 'Captura de Registros', '1', '1', '11', '1', '0', 'Transacciones de Prueba'),
 (5, '3', 'Punto de Venta', '1', '1', '12', '2', '0', 'Transacciones de Prueba'),
 (6, '3', 'Comparacion de Archivos', '1', '1', '13', '3', '0', 'Transacciones de Prueba'),
 (7, '3', 'Carga de Hoja', '1', '1', '14', '4', '0', 'Transacciones de Prueba'),
 (8, '3', 'Archivo de Texto', '1', '1', '15', '5', '0', 'Transacciones de Prueba'),
 (9, '3', 'Inventario', '1', '1', '16', '6', '0', 'Transacciones de Prueba');
INSERT INTO operacion SELECT nope, nombre, 3,
  '<h3>' || nombre || '</h3><p>Procesando, espere un momento...</p>' FROM menu WHERE tipo = '3';
INSERT INTO texto VALUES
 ('t$$', '<h2>quarimex &middot; Transacciones</h2>'),
 ('c$$', 'Reconocedor');
INSERT INTO reconocedor VALUES ('c$$', 'Consulta de Captura', '1', '11');
-- Datos de destino: el archivo de trabajo de envio, captura, punto de venta y el archivo 1 de la
-- comparacion los copian al abrirse.
INSERT INTO dato VALUES ('10', 1, 'Factura,100,1200.00'), ('10', 2, 'Factura,101,845.50'),
 ('11', 1, 'Cliente,Juarez,Norte'), ('11', 2, 'Cliente,Lopez,Centro'),
 ('12', 1, 'Lapiz,2,10.50'), ('12', 2, 'Cuaderno,1,35.00'), ('12', 3, 'Goma,4,5.25'),
 ('13', 1, 'Clavo,50,0.80'), ('13', 2, 'Tornillo,30,1.20');
