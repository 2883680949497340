select case @sum_kbn when 'hdcat' then dcat_cd when 'hmcat' then mcat_cd when 'tcat' then tcat_cd else sir_cd end sir_cd,
sum(suryo) suryo, sum(kingaku) kingaku from w_v0580 group by 1 order by 1;
