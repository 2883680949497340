select * from t_uriage where eig_cd = @eig_cd and syori_ymd between @syori_ymd_fr and @syori_ymd_to
and (sir_cd = @sir_cd or dcat_cd = @dcat_cd) order by 2;
