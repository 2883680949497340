create table m_code (kbn, cd, name);
create table m_sir (sir_cd, sir_nm);
create table t_uriage (eig_cd, syori_ymd, sir_cd, dcat_cd, mcat_cd, tcat_cd, suryo, kingaku);
create table w_v0580 as select * from t_uriage where 0;
